/*
 * Runs a ten-page level carousel. Drag end, NextLevel, LastLevel and GoToLevel each pick a page
 * index from 0 to 9, spring mPanel to x = index * -650, store it in currentIndex and call
 * UpdateLevelUI, which reads saved entry lvBase*10+currentIndex to set badges, best time, page
 * label and radio dots. Start must set lvSelector, SFM, lvBase and savedData before any of these
 * run, including its own GoToLevel call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScrollSnap : MonoBehaviour {
	public UIPanel mPanel;
	public Transform mTrans;
	public UILabel levelNum;
	public GameObject BestTimeLabel;
	public Transform RadioContainer;
	private Vector3 currentPos;
	private Vector3 desirePos;
	public Transform Badge;
	private int desireIndex=0;
	private int currentIndex=0;
	private LevelSelector lvSelector;
	private SaveFileManager SFM;
	private int lvBase;
	private IList savedData;

	// Use this for initialization
	void Start () {
		// Only UpdateSnap refreshes this later; the button methods reuse its y and z as captured
		// here.
		currentPos = mTrans.localPosition;
		currentIndex = 0;
		lvSelector = GameObject.Find ("UIManager").GetComponent<LevelSelector>();
		SFM = GameObject.Find ("file_saving_manager").GetComponent<SaveFileManager>();
		lvBase = lvSelector.LevelBase;
		savedData = SFM.GetLevelInfo();

		// When a stage_info object exists, the carousel opens on its 1-based StageNumber and the
		// object is destroyed 0.2 seconds later.
		if(GameObject.Find("stage_info")!=null){
			StageInfo stage = GameObject.Find ("stage_info").GetComponent<StageInfo>();
			GoToLevel (stage.StageNumber) ;
			Destroy(GameObject.Find ("stage_info").gameObject,0.2f);
		}

		// Hides every badge; the UpdateLevelUI call that follows lights only the earned ones.
		for(int i=0;i<Badge.childCount;i++){
			Badge.GetChild(i).gameObject.SetActive(false);	
		}

		UpdateLevelUI ();
	}

	private string GetFormattedTime(float timer){
		string strTime = string.Empty;
		// Rounded to hundredths first so that .995 carries into the seconds: 75.456 seconds gives
		// 7546 hundredths, shown as "01:15:46".
		int hundredths = Mathf.RoundToInt(timer*100);
		int minutes = hundredths / 6000;
		int seconds = hundredths / 100 % 60;
		int millseconds = hundredths % 100;
		
		string minuteStr = string.Empty;
		string secondStr = string.Empty;
		string millisecondStr = string.Empty;
		if (minutes <10) {
			minuteStr = "0"+minutes.ToString();
		}
		else{
			minuteStr = minutes.ToString();
		}
		
		if (seconds <10) {
			secondStr = "0"+seconds.ToString();
		}
		else{
			secondStr = seconds.ToString();
		}
		
		if (millseconds <10) {
			millisecondStr = "0"+millseconds.ToString();
		}
		else{
			millisecondStr = millseconds.ToString();
		}
		
		if (minutes >0) {
			strTime = minuteStr + ":" + secondStr + ":" + millisecondStr;
		}
		else{
			strTime = secondStr + ":" + millisecondStr;
		}
		return strTime;
	}

	private void UpdateLevelUI(){
		// With lvBase 2 and currentIndex 3 this reads entry 23, so savedData must hold at least
		// lvBase*10+10 entries.
		int levelIndex = lvBase*10 + currentIndex;
		int[] mark = new int[2];
		Dictionary<string,string> levelInfo=(Dictionary<string,string>)savedData[levelIndex];
		string sTimeAtk = levelInfo [SaveDataStructure.time_atk.ToString()];
		// Flags are stored as strings that bool.Parse accepts, such as "True", and become 0 or 1
		// in mark.
		bool bTimeAtk = bool.Parse(sTimeAtk);
		int intTimeAtk = System.Convert.ToInt32(bTimeAtk);
		mark[0]=intTimeAtk;
		string sBestTime = levelInfo[SaveDataStructure.time_best.ToString()];
		float fBestTime = float.Parse(sBestTime, System.Globalization.CultureInfo.InvariantCulture);
		// A level without a time-attack clear shows 0, which GetFormattedTime renders as "00:00".
		if(intTimeAtk==0){
			fBestTime = 0;
		}
		if(BestTimeLabel.activeSelf){
			BestTimeLabel.GetComponent<UILabel>().text = GetFormattedTime(fBestTime);
		}

		string sTapAtk = levelInfo [SaveDataStructure.tap_atk.ToString()];
		bool bTapAtk = bool.Parse(sTapAtk);
		int intTapAtk = System.Convert.ToInt32(bTapAtk);
		mark[1]=intTapAtk;

		
		lvSelector.SetLevelState(mark);

		int timeAtkPass = int.Parse(levelInfo[SaveDataStructure.time_atk_pass.ToString()]);
		int tapAtkPass =  int.Parse(levelInfo[SaveDataStructure.tap_atk_pass.ToString()]);

		// Badge children 0 to 2 belong to time attack and 3 to 5 to tap attack: timeAtkPass 2
		// lights children 0 and 1, tapAtkPass 1 lights child 3.
		for(int i=0;i<6 ;i++){
			Badge.GetChild(i).gameObject.SetActive(false);	
		}

		if(timeAtkPass>0){
			for(int i=0;i<timeAtkPass;i++){
				Badge.GetChild(i).gameObject.SetActive(true);	
				// Resetting before PlayForward restarts the fade on every refresh.
				Badge.GetChild(i).GetComponent<TweenAlpha>().ResetToBeginning();
				Badge.GetChild(i).GetComponent<TweenAlpha>().PlayForward();
			}
		}

		if(tapAtkPass>0){
			for(int i=3;i<tapAtkPass+3;i++){
				Badge.GetChild(i).gameObject.SetActive(true);	
				Badge.GetChild(i).GetComponent<TweenAlpha>().ResetToBeginning();
				Badge.GetChild(i).GetComponent<TweenAlpha>().PlayForward();
			}
		}


		// Index 4 shows "5/10"; RadioContainer needs ten children, one dot per page.
		levelNum.text = (currentIndex+1).ToString()+"/10";
		for(int i=0;i<10;i++){
			if(i==currentIndex){
				RadioContainer.GetChild(i).GetComponent<UISprite>().spriteName = "radial_checked";
			}
			else{
				RadioContainer.GetChild(i).GetComponent<UISprite>().spriteName = "radial_check";
			}
		}
	}
	
	/// <summary>
	/// Only the sign of the drag decides the move, one page at most, clamped to 0..9 without
	/// wrapping: from index 3, dragging x from -1950 to -2100 gives distance -150, correction -1
	/// and index 4, sprung to x -2600.
	/// </summary>
	private void UpdateSnap(float posIn,float posOut){
		float distance = posOut-posIn;
		int moveDirectionDumbCorrection = 1;
		if (distance<0) {
			moveDirectionDumbCorrection = -1; // after set this, the carousel will behave in the intended way instead of move reversely.
		}
		else if (distance==0) {
			moveDirectionDumbCorrection = 0;
		}
		currentPos = mTrans.localPosition;
		float distanceFromStart = Mathf.Abs(currentPos.x);

		desireIndex = currentIndex - moveDirectionDumbCorrection;

		if(desireIndex>9){
			desireIndex=9;
		}else if(desireIndex<0){
			desireIndex=0;
		}

		// Pages sit 650 units apart, so index 9 rests at x -5850.
		desirePos = new Vector3(desireIndex*(-650), currentPos.y, currentPos.z);
		SpringPanel.Begin(mPanel.gameObject, desirePos,13);
		currentIndex = desireIndex;
		UpdateLevelUI();
	}

	/// <summary>
	/// Wraps from the last page back to the first.
	/// </summary>
	public void NextLevel(){
		desireIndex = currentIndex + 1;
		
		if(desireIndex>9){
			desireIndex=0;
		}
		
		desirePos = new Vector3(desireIndex*(-650), currentPos.y, currentPos.z);
		SpringPanel.Begin(mPanel.gameObject, desirePos,13);
		currentIndex = desireIndex;
		UpdateLevelUI();
	}

	/// <summary>
	/// Wraps from the first page to the last.
	/// </summary>
	public void LastLevel(){
		desireIndex = currentIndex - 1;
		
		if(desireIndex<0){
			desireIndex=9;
		}
		
		desirePos = new Vector3(desireIndex*(-650), currentPos.y, currentPos.z);
		SpringPanel.Begin(mPanel.gameObject, desirePos,13);
		currentIndex = desireIndex;
		UpdateLevelUI();
	}

	/// <summary>
	/// lv is 1-based, so lv 3 shows index 2; any lv above 10 falls back to the first page.
	/// </summary>
	public void GoToLevel(int lv){
		desireIndex = lv-1;
		
		if(desireIndex>9){
			desireIndex=0;
		}
		
		desirePos = new Vector3(desireIndex*(-650), currentPos.y, currentPos.z);
		SpringPanel.Begin(mPanel.gameObject, desirePos,13);
		currentIndex = desireIndex;
		UpdateLevelUI();
	} 

	public int GetCurrentIndex(){
		return currentIndex;
	}

	private float dragInPos;
	
	/// <summary>
	/// Records the panel x when a drag begins, for UpdateSnap to compare at drag end.
	/// </summary>
	private void OnDragStart()
	{
		dragInPos = mTrans.localPosition.x;
	}
	
	private float dragOutPos;
	
	private void OnDragEnd()
	{
		dragOutPos = mTrans.localPosition.x;
		UpdateSnap(dragInPos,dragOutPos);
	}
	
	/// <summary>
	/// Only records the end position; the snap itself happens in OnDragEnd.
	/// </summary>
	private void OnDragOut()
	{
		dragOutPos = mTrans.localPosition.x;
	}
	
	

	// Update is called once per frame
	void Update () {
	  
	}
}
