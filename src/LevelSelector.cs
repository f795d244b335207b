/*
 * Sets up a level or mode selection screen and loads scenes through LoadingFadeIn. The main
 * selector takes its per-button records from the save file. A mode selector uses the records set
 * on the component, spawns a mode_info object and disables the trophy button. Both then lock or
 * unlock each scene button by its record and store the scene name in LastSelector. The Go methods
 * load fixed scenes, and the GoStage variants set the game mode on mode_info before loading the
 * stage picked by the scroll snap.
 */
using UnityEngine;

public class LevelSelector : MonoBehaviour {

	public bool MainLevelSelector = true;

	LoadingFadeIn loader;
	public int[] records;
	public Transform[] SceneBts;
	public ScrollSnap SSnap;
	public int LevelBase;
	private Transform mInfo;
	private int currentLv;
	private int lastLv;
	private BGManager bgManager;
	private SaveFileManager fileManager;
	private AchievementManager titleManager;
	private GameObject trophyContainer;

	// Use this for initialization
	void Start () {
		bgManager = GameObject.Find("BGManager").GetComponent<BGManager>();
		loader = GameObject.Find("LoadingManager").GetComponent<LoadingFadeIn>();
		trophyContainer = GameObject.Find("trophy_container");

		if(MainLevelSelector){
			records = GameObject.Find("file_saving_manager").GetComponent<SaveFileManager>().GetStageListRecord();
			bgManager.PlayLevelSelectionBG();
		}else{
			bgManager.PlayModeSelectBG(LevelBase);
			mInfo = Instantiate(Resources.Load("mode_info",typeof(Transform)), Vector3.zero, Quaternion.identity) as Transform;
			mInfo.name = "mode_info";
			mInfo.GetComponent<ModeInfo>().GMode = GameMode.normal;
			trophyContainer.GetComponent<UIButton>().isEnabled = false;
		}

		SetLevelState(records);
		fileManager = GameObject.Find("file_saving_manager").GetComponent<SaveFileManager>();
		titleManager = GameObject.Find("file_saving_manager").GetComponent<AchievementManager>();
		titleManager.ReadyToSendMessage();

		GameObject.Find("LastSelector").GetComponent<LastSelector>().LastLevelName = Application.loadedLevelName;
	}

	public void SetLevelState(int[] record){
		// The loop length comes from the records field while the values come from the argument, so
		// the argument must be at least that long; a record above zero unlocks its button.
		for(int i=0; i<records.Length; i++){
			if(record[i] > 0){
				UnlockALevel(SceneBts[i]);
			} else {
				LockALevel(SceneBts[i]);
			}
		}
	}

	public void GoNoobPrison(){
		loader.ActivateLoading("noob_story");
	}

	public void GoPrivatePrison(){
		loader.ActivateLoading("private_story");
	}

	public void GoCommonPrison(){
		loader.ActivateLoading("common_story");
	}

	public void GoChallengerPrison(){
		loader.ActivateLoading("challenger_story");
	}

	public void GoMysteryPrison(){
		loader.ActivateLoading("mystery_story");
	}

	public void GoCredit(){
		loader.ActivateLoading("credit_scene");
	}

	public void GoHellPrison(){
		loader.ActivateLoading("hell_story");
	}

	public void GoTitle(){
		loader.ActivateLoading("opening");
	}

	public void GoSupport(){
		loader.ActivateLoading("iap_scene");
	}

	public void GoMainLevelSelector(){
		loader.ActivateLoading("level_selection");
	}

	public void GoStage(){

		GoStageByMode(GameMode.normal);
	}

	public void GoStageTime(){

		// Time attack starts only if the first scene button is unlocked; otherwise the scroll snap
		// moves to the next level.
		if(SceneBts[0].GetComponent<UIButton>().isEnabled){
			GoStageByMode(GameMode.time_attack);
		} else {
			GameObject.Find("drag_widget").GetComponent<ScrollSnap>().NextLevel();
		}
	}

	public void GoStageTap(){

		GoStageByMode(GameMode.tap_attack);
	}

	void GoStageByMode(GameMode gMode){
		
		//Add mode info
		string stageName = "stage"+LevelBase.ToString()+"-"+(SSnap.GetCurrentIndex()+1).ToString();
		// mInfo exists only on a mode selector, so these calls need MainLevelSelector off; with
		// LevelBase 2 and scroll index 0 the stage name built above is stage2-1.
		mInfo.GetComponent<ModeInfo>().GMode = gMode;
		
		loader.ActivateLoading(stageName);
	}

	void LockALevel(Transform lvBT){

		if(MainLevelSelector){
			// The greyed sprite is the button's name plus _bw, and unlocking restores the plain
			// name.
			lvBT.GetComponent<UISprite>().spriteName = lvBT.name+"_bw";
		}

		lvBT.GetComponent<UIButton>().isEnabled = false;
		lvBT.GetChild(0).gameObject.SetActive(true);
		if(lvBT.childCount > 1){
			lvBT.GetChild(1).gameObject.SetActive(false);
		}
	}

	void UnlockALevel(Transform lvBT){
		
		lvBT.GetComponent<UIButton>().isEnabled = true;
		lvBT.GetChild(0).gameObject.SetActive(false);

		if(lvBT.childCount > 1){
			lvBT.GetChild(1).gameObject.SetActive(true);
		}


		if(MainLevelSelector){
			lvBT.GetComponent<UISprite>().spriteName = lvBT.name;
			lvBT.FindChild("badget").gameObject.SetActive(false);
		}
	}

	public void GoTrophyList(){
		loader.ActivateLoading("trophy_list");
	}

	// Update is called once per frame
	void Update () {
	
	}


}
