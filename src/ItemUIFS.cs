/*
 * Keeps an item button's state. While functioning, a countable item's button is enabled only when
 * its num label is above zero, and cooldown disables it until Leave_CoolDowning. ModeChange
 * toggles a special mode that swaps the icon to restore_item, hides the count and calls the
 * GamePlayManager's throw-mode switch. SetButtonEnable separately toggles FuncDisable and its icon
 * swap.
 */
using UnityEngine;

public class ItemUIFS : MonoBehaviour {
	public ItemUIState UIState=ItemUIState.Funtioning;
	public bool UseSpecialMode=false;
	public bool SpecialMode=false;
	public bool FuncDisable=false;	//不可使用
	public string SwitchedIconName=string.Empty;
	//可以數個杯
	public bool Countable=true;
	private string originalName;
	private GamePlayManager gm;
	// Use this for initialization
	void Start () {
		gm=GameObject.Find("GameManager").GetComponent<GamePlayManager>();
		// Captured before any swap so that SetButtonEnable can put the icon back.
		originalName=transform.FindChild("empty").GetComponent<UISprite>().spriteName;
		if(FuncDisable && (SwitchedIconName!=string.Empty)){
			transform.FindChild("empty").GetComponent<UISprite>().spriteName=SwitchedIconName;
		}
	}
	
	
	public void SetButtonEnable(){
		
		if(FuncDisable==true){
			FuncDisable=false;
			transform.FindChild("empty").GetComponent<UISprite>().spriteName=originalName;
		}else{
			FuncDisable=true;
			if(SwitchedIconName!=string.Empty){		//假如是空字串就不換圖了
				transform.FindChild("empty").GetComponent<UISprite>().spriteName=SwitchedIconName;
			}
		}
	}
	
	
	public void Enter_CoolDowning(){
			if(SpecialMode){
					Leave_SpeicalMode();
			}
		//cd時禁止使用
		GetComponent<UIButton>().isEnabled=false;
		UIState=ItemUIState.CoolDowning;
	}
	
	private void Update_CoolDowning(){
		
	}
	
	/// <summary>
	/// For countable items the button comes back through Update_Funtioning, which re-reads the
	/// count on the next frame.
	/// </summary>
	public void Leave_CoolDowning(){
		//功能回復了
		UIState=ItemUIState.Funtioning;
	}
	
	//////////////////////////////
	//狀態funtioning
	private void Enter_Funtioning(){
		
	}
	
	private void Update_Funtioning(){
		
		if(Countable){
			// The num label must hold an integer, because int.Parse throws on anything else; for
			// example "0" disables the button and "3" enables it.
			int _count=int.Parse(transform.FindChild("num").GetComponent<UILabel>().text);
			if(_count>0){
				GetComponent<UIButton>().isEnabled=true;
			}else{
				GetComponent<UIButton>().isEnabled=false;
			}
		}
		
	}
	
	private void Leave_Funtioning(){
		
	}
	
	//////////////////////////////
	//狀態特殊功能Enter
	public void Enter_SpecialMode(){
		transform.FindChild("empty").GetComponent<UISprite>().spriteName="restore_item";
		transform.FindChild("num").gameObject.SetActive(false);
		GetComponent<UIButton>().isEnabled=true;
		if(!SpecialMode){
			SpecialMode=true;
		}
		// Entering and leaving special mode both make the same GoToThrowMode call.
		gm.GoToThrowMode();
		UIState=ItemUIState.InSpecialMode;
	}
	
	private void Update_SepcialMode(){
		
	}
	
	public void Leave_SpeicalMode(){
		transform.FindChild("empty").GetComponent<UISprite>().spriteName="throw_item";
		transform.FindChild("num").gameObject.SetActive(true);
		gm.GoToThrowMode();
		SpecialMode=false;
	}
	
	//用來改變UI狀態
	public void ModeChange(){
		// Leaving special mode returns to Funtioning here; Enter_CoolDowning leaves it without
		// doing this, since it sets CoolDowning itself.
		if(SpecialMode){
			Leave_SpeicalMode();
			UIState=ItemUIState.Funtioning;
		}else{
			Enter_SpecialMode();	
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		switch(UIState){
			case ItemUIState.CoolDowning:
				break;
			case ItemUIState.Funtioning:
				Update_Funtioning();
				break;
			case ItemUIState.InSpecialMode:
				Update_SepcialMode();
				break;
		}
		
	}
}
