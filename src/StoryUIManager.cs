/*
 * Plays story-scene music and moves on from it: LevelBase below 6 plays mode music and 6 plays
 * level-selection music. GoNext maps LevelBase 0 to 5 onto six selector scenes and any other value
 * onto level_selection. GoNext and GoCredit both load through Loader.ActivateLoading.
 */
using UnityEngine;

public class StoryUIManager : MonoBehaviour {
	
	public int LevelBase;
	public BGManager BgMusic;
	public LoadingFadeIn Loader;


	// Use this for initialization
	void Start () {
		if(LevelBase<6){
			BgMusic.PlayModeSelectBG(LevelBase);
		}else if(LevelBase==6){
			BgMusic.PlayLevelSelectionBG();
		}

	}

	public void GoNext()
	{
		string loadLevelName = string.Empty;
		switch (LevelBase) {
		case 0:
			loadLevelName = "noob_selector";
			break;
		case 1:
			loadLevelName = "private_selector";
			break;
		case 2:
			loadLevelName = "common_selector";
			break;
		case 3:
			loadLevelName = "challenger_selector";
			break;
		case 4:
			loadLevelName = "mystery_selector";
			break;
		case 5:
			loadLevelName = "hell_selector";
			break;
		default:
			loadLevelName = "level_selection";
			break;
		}
		Loader.ActivateLoading(loadLevelName);

	}
	
	public void GoCredit()
	{
		Loader.ActivateLoading("credit_scene");
		
	}
	
	
	// Update is called once per frame
	void Update () {
	
	}
}
