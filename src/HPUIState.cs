/*
 * Puts the hp and jail child sprites into a jailed or freed look on Start, chosen by Init_In_Jail:
 * jailed shows the jail sprite and empties the hp fill, while freed hides it and fills the hp bar.
 */
using UnityEngine;

public class HPUIState : MonoBehaviour {
	public bool Init_In_Jail;
	public Transform hpUI;
	public Transform jailUI;
	// Use this for initialization
	void Start () {
		hpUI=transform.FindChild("hp");
		jailUI=transform.FindChild("jail");
		if(Init_In_Jail==true){
			SetInitState();
		}else{
			SetOutJailState();
		}
	}
	
	//起始在牢房內的狀態
	public void SetInitState(){
		jailUI.GetComponent<UISprite>().alpha=1;
		hpUI.GetComponent<UISprite>().fillAmount=0;
	}
	//起始離開牢房的狀態	
	public void SetOutJailState(){
		jailUI.GetComponent<UISprite>().alpha=0;
		hpUI.GetComponent<UISprite>().fillAmount=1;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
