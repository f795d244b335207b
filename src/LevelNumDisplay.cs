/*
 * Fills the level selection labels on Start. Each of six stage buttons gets its unlocked-level
 * count out of ten and the total badges over that stage's target. The Badget label gets the total
 * badges over the overall total. Start also removes any leftover mode_info object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelNumDisplay : MonoBehaviour {

	public SaveFileManager SFM;
	public Transform Badget;
	public GameObject AdRemoveBT;
	private System.Collections.IList levelInfo;
	private LevelSelector lvSelector;
	private int[] iPadUnLockPoints = new int[]{0, 1, 3, 5, 8, 10};
	private int[] iPhoneLockPoints = new int[]{0, 1, 2, 4, 6, 8};
	private int iPadTotalBadge = 360;
	private int iPhoneTotalBadge = 180;

	// Use this for initialization
	void Start () {
		
		levelInfo = SFM.GetLevelInfo();
		lvSelector = GetComponent<LevelSelector>();

		int[] points = iPhoneLockPoints;
		int total = iPhoneTotalBadge;

		// Without a connector the phone tables are kept; with one, the iPad tables apply only when
		// AndroidPhone is false.
		if(GameObject.Find("GHDataConnector") != null){
			if(GameObject.Find("GHDataConnector").GetComponent<GHDataConnector>().AndroidPhone){
				points = iPhoneLockPoints;
				total = iPhoneTotalBadge;
			}else{
				points = iPadUnLockPoints;
				total = iPadTotalBadge;
			}
		}

		for(int count=0; count<6; count++){

			int unlockNum = GetUnlockNum(count);
			string showText = unlockNum.ToString() +"/10";
			lvSelector.SceneBts[count].FindChild("lv").GetComponent<UILabel>().text = showText;

			// The target is ten times the stage's table entry, so stage index 3 on the iPad table
			// shows badges over 50.
			lvSelector.SceneBts[count].FindChild("badget").GetChild(0).GetComponent<UILabel>().text = SFM.GetTotalBadges().ToString()+"/"+(10*points[count]);
		}
				
		Badget.GetChild(0).GetComponent<UILabel>().text = SFM.GetTotalBadges().ToString()+"/"+total.ToString();

		//還原mode
		if(GameObject.Find("mode_info")){
			Destroy(GameObject.Find("mode_info"));
		}

		if(GameObject.Find("GHDataConnector") != null){
			if(!GameObject.Find("GHDataConnector").GetComponent<GHDataConnector>().ShowAd){
				Debug.Log("Ads has been removed");
			}	
		}
		
	}

	int GetUnlockNum(int stageBase){

		int baseNum = stageBase*10;
		int max = baseNum + 10;

		int count=0;

		// Stage 2 reads entries 20 to 29, so levelInfo needs at least 60 entries, and each entry
		// needs a tap_atk value that parses as a bool.
		for(int i=baseNum; i<max; i++){
			Dictionary<string, string> dic = (Dictionary<string, string>)levelInfo[i];
			bool availible = bool.Parse(dic[SaveDataStructure.tap_atk.ToString()]);

			if(availible){
				count ++;
			}
		}

		return count;
	}

	// Update is called once per frame
	void Update () {
	}

}
