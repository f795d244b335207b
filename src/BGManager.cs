/*
 * Plays background music through the attached AudioSource, either on request or by following the
 * game state. The public Play methods set a clip directly for the mode-select, level-select,
 * victory and failure screens. During core play, Update reads the GameManager object's
 * GamePlayManager each frame and switches between the intro, in-game and ending clips. Start looks
 * that object up once and picks the in-game loop for its stage mode; if the object is absent,
 * Update does nothing. Each switch checks the current clip first, so a clip already playing is not
 * restarted every frame.
 */
using UnityEngine;

public class BGManager : MonoBehaviour {
	public AudioClip LvSelector;
	public AudioClip Init;
	public AudioClip Faliure;
	public AudioClip Victory;
	public AudioClip[] GameModeLoop;
	public AudioClip[] InGameLoop;
	private GamePlayManager gpm;
	private AudioClip inGame;
	public bool InCorePlay = true;
	// Use this for initialization
	void Start () {
		if(GameObject.Find("GameManager")){
			gpm = GameObject.Find("GameManager").GetComponent<GamePlayManager>();
			inGame = GetGameModeTheme(gpm.GameStageMode);
		}
	}
	/// <summary>
	/// Each mode maps to a fixed slot of InGameLoop, so the array needs at least six entries; a
	/// mode not listed gives a null clip.
	/// </summary>
	AudioClip GetGameModeTheme(GameModeTitle mode){
		switch(mode){
			case GameModeTitle.tutorial : return InGameLoop[0];
			case GameModeTitle.priv : return InGameLoop[1];
			case GameModeTitle.common: return InGameLoop[2];
			case GameModeTitle.challenger : return InGameLoop[3];
			case GameModeTitle.mystery : return InGameLoop[4];
			case GameModeTitle.hell : return InGameLoop[5]; 
			default: return null;
		}
	}
	/// <summary>
	/// A baseNum from 0 to 5 picks the same index of GameModeLoop; any other value returns null.
	/// </summary>
	AudioClip GetGameModeSelectTheme(int baseNum){
		switch(baseNum){
			case 0 : return GameModeLoop[0];
			case 1 : return GameModeLoop[1];
			case 2: return GameModeLoop[2];
			case 3 : return GameModeLoop[3];
			case 4 : return GameModeLoop[4];
			case 5 : return GameModeLoop[5]; 
			default: return null;
		}
	}
	public void PlayModeSelectBG(int baseNum){
		audio.volume = 0.75f;
		audio.clip = GetGameModeSelectTheme(baseNum);
		audio.loop = true;
		audio.Play();
	}
	public void PlayLevelSelectionBG(){
		audio.volume = 0.75f;
		audio.clip = LvSelector;
		audio.loop = true;
		audio.Play();
	}
	/// <summary>
	/// The victory and failure clips play once (loop off), and Update's End case compares the clip
	/// first, so they are not restarted while the game stays ended.
	/// </summary>
	public void PlayVictoryBG(){
		audio.volume = 0.75f;
		audio.clip = Victory;
		audio.loop = false;
		audio.Play();
	}
	public void PlayFailiureBG(){
		audio.volume = 0.75f;
		audio.clip = Faliure;
		audio.loop = false;
		audio.Play();
	}
	// Update is called once per frame
	void Update () {
		if(InCorePlay && gpm){
			switch(gpm.CurrentGameState){
				case GameState.Initial: 
					// The null check keeps the current music playing when no Init clip is
					// assigned, instead of swapping to silence.
					if(audio.clip != Init && Init != null){
						audio.volume = 0.5f;
						audio.clip = Init;
						audio.loop = true;
						audio.Play();
					}
					break ;
				case GameState.Playing:
					if(audio.clip != inGame){
						audio.volume = 0.35f;
						audio.clip = inGame;
						audio.loop = true;
						audio.Play();
					}
					break ;
				case GameState.End :
					// If Win flips while the state is still End, the other ending clip replaces
					// the current one on the next frame.
					if(gpm.Win && audio.clip != Victory){
						PlayVictoryBG();
					}
					else if(!gpm.Win && audio.clip != Faliure){
						PlayFailiureBG();
					}
					break;
				default: break;
			}
		}
	
	}
}
