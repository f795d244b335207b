/*
 * Picks a phone or tablet layout on Start: phone when the connector reports AndroidPhone, unless
 * IPAD forces tablet. The phone layout hides the tap button and relabels to best, and the tablet
 * layout hides the best-time label.
 */
using UnityEngine;

public class ModeSelectorCtrl : MonoBehaviour {

	private bool Iphone;
	public bool IPAD;
	public GameObject TapBt;
	public GameObject TapLabel;
	public GameObject BestTimeLabel;

	void Start () {
		if(GameObject.Find("GHDataConnector")){
			if(GameObject.Find("GHDataConnector").GetComponent<GHDataConnector>().AndroidPhone){
				Iphone = true;
			}else{
				Iphone = false;
			}
		}

		if(IPAD){
			Iphone = false;
		}

		SetIphoneUI(Iphone);
	}

	void SetIphoneUI(bool phone){

		if(phone){
			TapBt.SetActive(false);
			TapLabel.GetComponent<UILabel>().text = "best";
		} else{
			BestTimeLabel.SetActive(false);
		}
	}

	void Update () {
	}
}
