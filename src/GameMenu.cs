/*
 * Drives the in-game pause menu. PauseAndPlay alternates between expanding the menu and
 * contracting it. Expanding pauses play through GamePlayManager, swaps the pause sprite to a play
 * icon and fades in the buttons; contracting reverses this. Between the two there is a one-second
 * wait state that ignores further presses. The coroutine finishes each switch, and Update keeps
 * the first button's zoom icon in step with the camera while the menu is not in the pause state.
 * ZoomInAndOut flips the camera between its extended and zoomed-in states.
 */
using UnityEngine;
using System.Collections;

public class GameMenu : MonoBehaviour {

	public Transform Pause;
	public Transform[] Buttons;

	private enum MenuState{
		pause,
		play,
		wait
	}

	private bool toPause;
	private bool zoomExtended;
	private GamePlayManager gpm;
	private GameMechanism gm;

	/// <summary>
	/// Starts at pause, the enum's first value, so the first PauseAndPlay call expands the menu.
	/// </summary>
	private MenuState menuState;

	private CamMovement camM;

	// Use this for initialization
	void Start () {
		// Buttons begin invisible and inactive; the expand tween fades them in and
		// SetButtonAllEnable activates them.
		foreach(Transform bt in Buttons){
			bt.GetComponent<UISprite>().alpha = 0;
			bt.GetComponent<UIButton>().enabled = false;
		}
		gpm = GameObject.Find("GameManager").GetComponent<GamePlayManager>();
		gm = GameObject.Find("GameManager").GetComponent<GameMechanism>();
		camM = Camera.main.GetComponent<CamMovement>();
	
	}

	void SetButtonAllEnable(){
		foreach(Transform bt in Buttons){
			bt.GetComponent<UIButton>().enabled = true;
			bt.GetComponent<UIButton>().isEnabled = true;
		}
		// The first button is the zoom button; it stays inactive while the camera reports
		// extended.
		if(camM.GetExtended()){
			Buttons[0].GetComponent<UIButton>().enabled = false;
			Buttons[0].GetComponent<UIButton>().isEnabled = false;
		}
	}

	void SetButtonAllDisable(){
		foreach(Transform bt in Buttons){
			bt.GetComponent<UIButton>().isEnabled = false;
			bt.GetComponent<UIButton>().enabled = false;
		}
	}

	public void ExpandMenu(){
		gpm.PauseGame(true);
		GetComponent<TweenAlpha>().PlayForward();
		Pause.GetComponent<UISprite>().spriteName = "play_icon";
		foreach(Transform bt in Buttons){
			bt.GetComponent<TweenAlpha>().PlayForward();
		}
	}

	public void ContractMenu(){
		GetComponent<TweenAlpha>().PlayReverse();
		gpm.PauseGame(false);
		Pause.GetComponent<UISprite>().spriteName = "pause_icon";
		SetButtonAllDisable();
		foreach(Transform bt in Buttons){
			bt.GetComponent<TweenAlpha>().PlayReverse();
		}
	}

	public void ToggleButton(){
		// Enables the buttons only after an expand, since toPause is false only then.
		if(!toPause){
			SetButtonAllEnable();
		}
	}

	public void Restart(){
		gm.RestartGame();
	}

	public void ReturnMenu(){
		gpm.GoSelector();
	}



	public void ZoomInAndOut(){

		if(camM.camState == CameraState.extended){
			Camera.main.GetComponent<CamMovement>().GoZoomExtend(false);
			zoomExtended = false;
		}
		else if(camM.camState == CameraState.zoom_in){
			Camera.main.GetComponent<CamMovement>().GoZoomExtend(true);
			zoomExtended = true;
		}

	}

	public void PauseAndPlay(){
		if(menuState == MenuState.play){
			// Time is restored before the coroutine starts, because WaitForSeconds counts scaled
			// time and would never finish at a time scale of zero.
			Time.timeScale = 1f;
			ContractMenu();
			menuState = MenuState.wait;
			toPause = true;
			StartCoroutine(ChangeMenuState());
		}
		else if (menuState == MenuState.pause){
			ExpandMenu();
			menuState = MenuState.wait;
			toPause = false;
			StartCoroutine(ChangeMenuState());
		}
	}

	IEnumerator ChangeMenuState(){
		Pause.GetComponent<UIButton>().enabled = false;
		yield return new WaitForSeconds(1f);
		Pause.GetComponent<UIButton>().enabled = true;
		if(toPause){
			menuState = MenuState.pause;
		}
		else{
			menuState = MenuState.play;
			// Time is frozen only after the one-second wait, so the wait itself can finish on
			// scaled time.
			Time.timeScale = 0;
		}
	}

	void ZoomSpriteUpdate(){
		if(camM.camState == CameraState.extended){
			Buttons[0].GetComponent<UISprite>().spriteName = "zoom_in_icon";
		}
		else if(camM.camState == CameraState.zoom_in){
			Buttons[0].GetComponent<UISprite>().spriteName = "zoom_out_icon";
		}
	}

	// Update is called once per frame
	void Update () {
	
		switch (menuState) {
			case MenuState.pause:
				break;
			case MenuState.play:
				ZoomSpriteUpdate();
				break;
			case MenuState.wait:
				ZoomSpriteUpdate();
				break;
		}

	}
}
