/*
 * Runs a two-state icon that stays hidden until SetAiding(true). It then shows, with its first
 * child's fill following the value from SetFillAmount each frame, and hides again once that value
 * reaches 1 or aiding is turned off.
 */
using UnityEngine;

public class IconUIFS : MonoBehaviour {

	public IconUIState uiState;
	//UI元件
	private bool aiding;
	private float greenFill;
	// Use this for initialization
	void Start () {
		// Hides the icon but leaves uiState at its serialized value, so Update's first branch
		// depends on what uiState was set to.
		Hidding_Enter();
	}

	public void SetFillAmount(float fill){
		greenFill =  fill;
	}

	public void SetAiding(bool on){
		aiding = on;
	}
	
	//////////////////////////////
	//狀態hidding
	private void Hidding_Enter(){
		transform.GetComponent<UISprite>().alpha=0;
		transform.GetChild(0).GetComponent<UISprite>().fillAmount=0;
	}
	
	private void Hidding_Update(){
		if(aiding){
			Proceeding_Enter();
			uiState=IconUIState.Proceeding;
		}
	}
	
	private void Hidding_Leaving(){
		
	}
	
	//////////////////////////////
	//狀態proceeding
	private void Proceeding_Enter(){
		transform.GetComponent<UISprite>().alpha=1;
		transform.GetChild(0).GetComponent<UISprite>().fillAmount=0;
	}
	
	private void Proceeding_Update(){
		transform.GetChild(0).GetComponent<UISprite>().fillAmount=greenFill;
		// A fill of 0.6 shows 60 percent; 1 or more ends the display even while aiding is still
		// on.
		if(greenFill>=1f){
			Hidding_Enter();
			uiState=IconUIState.Hidding;
		}
		if(!aiding){
			Hidding_Enter();
			uiState=IconUIState.Hidding;
		}
	}
	
	private void Proceeding_Leaving(){
		
	}
	
	// Update is called once per frame
	void Update () {
		switch(uiState){
			case IconUIState.Hidding:
				Hidding_Update();
				break;
			case IconUIState.Proceeding:
				Proceeding_Update();
				break;
		}
	}
}
