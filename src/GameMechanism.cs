/*
 * Runs one level's session. On Start it caches and hides the end-of-level labels and buttons,
 * picks which counters to show from the mode held by the mode_info object, and moves each ally
 * prison to a randomly chosen spawn point that no other prison gets. While the GamePlayManager on
 * the same object reports Playing, Update advances the clock once AddTapTime has counted the first
 * tap, and refreshes the time and tap labels. Other scripts add and remove followers in the fellow
 * list, and ReSpawnPrison drops a prison from it when moving it. The Show methods reveal the
 * result panels; the losing ones set the time scale to zero, and RestartGame sets it back to one
 * before reloading the scene.
 */
using UnityEngine;
using System;
using System.Collections;


public class GameMechanism : MonoBehaviour {
	
	public enum GameState{
		Start,
		End
	};

	#region public varibles

	public Transform Leader;
	public Transform[] Allies;
	public Transform[] AllySpawnPoint;
	
	/// <summary>
	/// Followers kept in the order they were added, so LastFellow reads the most recent one.
	/// </summary>
	public IList FellowList=new System.Collections.Generic.List<Transform>();
	/// <summary>
	/// Spawn points not yet taken. ReSpawnPrison removes each point it uses, and FixPrisonPosition
	/// rebuilds the whole list.
	/// </summary>
	public IList ReSpawnPoint=new System.Collections.Generic.List<Transform>();

	#endregion

	#region private varibles

	private bool won;
	private bool tapped;
	private GamePlayManager gm;

	private int min;
	private int sec;
	private int ms;
	private string minS;
	private string secS;
	private string msS;

	private Transform timeUI;
	private Transform tapUI;

	private Transform recordUI;
	private Transform Lose_label;
	private Transform Win_Label;
	private Transform NoWayOut_Label;
	private Transform Timeout_Label;
	private Transform Again_BT;
	private Transform Next_BT;
	private Transform Return_BT;

	private Transform prison_UI;
	private Transform KeyOut_Label;
	private Transform Best_Time;
	private Transform Best_Tap;

	private float timer;
	/// <summary>
	/// Accumulates play time; timer is a copy of it that Update refreshes for display.
	/// </summary>
	private float normalTimer;

	private int tapTime;
	private int normalTap;

	private GameMode gMode;
	
	#endregion


	void Start () {
		gm=transform.GetComponent<GamePlayManager>();
		FellowList.Clear();

		// When no mode_info object exists, gMode keeps its default value.
		if(GameObject.Find("mode_info")!=null){
			gMode=GameObject.Find("mode_info").GetComponent<ModeInfo>().GMode;
		}

		recordUI=GameObject.Find("record_label").transform;
		recordUI.gameObject.SetActive(false);

		//=====================================UI
		Again_BT=GameObject.Find("replay_bt").transform;
		Again_BT.gameObject.SetActive(false);
		
		Next_BT=GameObject.Find("next_bt").transform;
		Next_BT.gameObject.SetActive(false);
		
		Return_BT=GameObject.Find("return_bt").transform;
		Return_BT.gameObject.SetActive(false);

		//label
		Lose_label=GameObject.Find("failed_label").transform;
		Lose_label.gameObject.SetActive(false);
		
		Win_Label=GameObject.Find("cleared_label").transform;
		Win_Label.gameObject.SetActive(false);

		Timeout_Label=GameObject.Find("time_out_label").transform;
		Timeout_Label.gameObject.SetActive(false);

		NoWayOut_Label=GameObject.Find("no_way_out_label").transform;
		NoWayOut_Label.gameObject.SetActive(false);

		KeyOut_Label=GameObject.Find("key_out_label").transform;
		KeyOut_Label.gameObject.SetActive(false);

		prison_UI=GameObject.Find("prisons").transform;
		// The first child label shows the total number of allies.
		prison_UI.GetChild(0).GetComponent<UILabel>().text=Allies.Length.ToString();

		Best_Time=GameObject.Find("time_best").transform;
		Best_Time.gameObject.SetActive(false);

		Best_Tap=GameObject.Find("tap_best").transform;
		Best_Tap.gameObject.SetActive(false);

		//=====================================

		if(Allies.Length>0){
			prison_UI.GetComponent<TweenAlpha>().Play();
		}
		
		// The list must be filled before the prison loop below, because each ReSpawnPrison call
		// takes one point out of it.
		if(GameObject.Find("PrisonSpawnPoints")){
			Transform spawnPointParent=GameObject.Find("PrisonSpawnPoints").transform;
			if(spawnPointParent){
				for(int all=0;all<spawnPointParent.childCount;all++){
					ReSpawnPoint.Add(spawnPointParent.GetChild(all));
				}
			}
		}

		timeUI=GameObject.Find("time_counter").transform;
		tapUI=GameObject.Find("tap_counter").transform;

		timeUI.gameObject.SetActive(false);
		tapUI.gameObject.SetActive(false);

		// Normal mode shows both counters and time attack shows only time. Every other mode shows
		// only taps.
		if(gMode==GameMode.normal){
			timeUI.gameObject.SetActive(true);
			tapUI.gameObject.SetActive(true);
		}else if(gMode==GameMode.time_attack){
			timeUI.gameObject.SetActive(true);
		}else{
			tapUI.gameObject.SetActive(true);
		}
		//====================================
		
		//rescatter fellows

		foreach (Transform prison in Allies){
			ReSpawnPrison(prison);
		}

		//====================================
		if(Allies.Length==0){
			prison_UI.gameObject.SetActive(false);
			GameObject.Find("prison_B_hp").gameObject.SetActive(false);
			GameObject.Find("prison_C_hp").gameObject.SetActive(false);
		}else if(Allies.Length==1){
			GameObject.Find("prison_C_hp").gameObject.SetActive(false);
		}
	}

	#region prison

	/// <summary>
	/// Returns the display copy, which Update refreshes only while the state is Playing.
	/// </summary>
	public float GetCurrentSec(){
		return timer;
	}

	public float GetTimeLapsed(){
		return normalTimer;	}
	
	public int GetCurrentTap(){
		return tapTime;
	}

	public int GetTapLapsed(){
		return normalTap;
	}
	
	/// <summary>
	/// Rebuilds the point list in child order and puts ally i on child i instead of a random point.
	/// There must be at least as many children as allies.
	/// </summary>
	public void FixPrisonPosition(){
		ReSpawnPoint.Clear();
		if(GameObject.Find("PrisonSpawnPoints")){
			Transform spawnPointParent=GameObject.Find("PrisonSpawnPoints").transform;
			if(spawnPointParent){
				for(int all=0;all<spawnPointParent.childCount;all++){

					ReSpawnPoint.Add(spawnPointParent.GetChild(all));
				}
			}
		}

		for(int alliesnum=0;alliesnum<Allies.Length;alliesnum++){
			
			Transform spawnPoin=(Transform)ReSpawnPoint[alliesnum];
			
			// The agent is switched off while the position is set and back on afterwards, the same
			// order ReSpawnPrison uses.
			Allies[alliesnum].GetComponent<UnityEngine.NavMeshAgent>().enabled=false;
			Allies[alliesnum].position=new Vector3(spawnPoin.position.x,0.2f,spawnPoin.position.z);
			Allies[alliesnum].GetComponent<UnityEngine.NavMeshAgent>().enabled=true;
		}
	}

	/// <summary>
	/// Gives the door of each ally's spawn point by index. The order matches FixPrisonPosition's
	/// placement because both walk the rebuilt list from index zero. Each of those points needs a
	/// PrisonStore.
	/// </summary>
	public IList GetFixedMainDoor(){
		IList ends=new System.Collections.Generic.List<Transform>();

		for(int alliesnum=0;alliesnum<Allies.Length;alliesnum++){
			
			Transform spawnPoin=(Transform)ReSpawnPoint[alliesnum];

			ends.Add(spawnPoin.GetComponent<PrisonStore>().Door);

		}

		return ends;
	}


	public void ReSpawnPrison(Transform prison){
		
		// The integer overload excludes the upper bound, so with 3 free points the index is 0, 1
		// or 2.
		int spawnIndex=UnityEngine.Random.Range(0,ReSpawnPoint.Count);
		
		Transform spawnPointBuf=(Transform)ReSpawnPoint[spawnIndex];
		
		// Only points carrying a PrisonStore record the prison and set their main door.
		if(spawnPointBuf.GetComponent<PrisonStore>()){
			spawnPointBuf.GetComponent<PrisonStore>().Prison=prison;
			spawnPointBuf.GetComponent<PrisonStore>().SetRealMainDoor();
		}

		prison.GetComponent<UnityEngine.NavMeshAgent>().enabled=false;
		prison.position=new Vector3(spawnPointBuf.position.x,0.2f,spawnPointBuf.position.z);

		// Removing the point keeps later calls from choosing it again.
		ReSpawnPoint.Remove(spawnPointBuf);
		
		// A prison that is moved back stops being a follower.
		if(FellowList.Contains(prison)){
			FellowList.Remove(prison);
		}
		
		prison.GetComponent<UnityEngine.NavMeshAgent>().enabled=true;
	}
	#endregion
	
	#region keep fellow

	public void AddFellow(Transform fellow){
		FellowList.Add(fellow);
	}
	
	public void RemoveFellow(Transform fellow){
		if(FellowList.Contains(fellow)){
			FellowList.Remove(fellow);		
		}
	}
	
	public bool IsContainFellow(Transform fellow){
		return FellowList.Contains(fellow);	
	}
	
	public void ClearFellows(){
		FellowList.Clear();
	}
	
	/// <summary>
	/// The list must not be empty, or the index becomes -1.
	/// </summary>
	public Transform LastFellow(){
		return (Transform)FellowList[FellowList.Count-1];
	}
	
	public int FellowCount(){
		return FellowList.Count;
	}

	#endregion

	#region wining_losing

	#region Win

	public void WonStates(){
		won=true;
	}

	public bool GetWonStates(){
		return won;
	}

	/// <summary>
	/// The parameter hides the field of the same name, so the mode passed in decides what is shown.
	/// </summary>
	public void ShowWinningUI(GameMode gMode){
	
		Win_Label.gameObject.SetActive(true);
		Win_Label.GetComponent<TweenPosition>().PlayForward();

		// Level 23 in time attack shows Next, level 20 does not, and level 60 shows it in any mode
		// through the second branch.
		if(gm.lvNum%10!=0&&gMode==GameMode.time_attack){
			Next_BT.gameObject.SetActive(true);
		}else if(gm.lvNum==60){
			Next_BT.gameObject.SetActive(true);
		}

		Return_BT.gameObject.SetActive(true);
		Again_BT.gameObject.SetActive(true);
		recordUI.gameObject.SetActive(true);
		
		// In tap attack the best tap count is shown. In other modes, and in tap attack when
		// GetBestTap returns 100000, the best time is shown if GetBestTime differs from 100000.
		if(gMode==GameMode.tap_attack&&gm.GetBestTap()!=100000){
			Best_Tap.gameObject.SetActive(true);
			Best_Tap.GetChild(0).GetComponent<UILabel>().text=gm.GetBestTap().ToString();
			recordUI.GetComponent<UILabel>().text="Tap: "+normalTap.ToString();
		}else if(gm.GetBestTime()!=100000){
			Best_Time.gameObject.SetActive(true);
			Best_Time.GetChild(0).GetComponent<UILabel>().text=GetFormattedTime(gm.GetBestTime());
			recordUI.GetComponent<UILabel>().text="Time: "+GetFormattedTime(normalTimer);
		}

		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

	#endregion
	
	#region losing

	public void ShowLostUI(){
		Lose_label.gameObject.SetActive(true);
		Lose_label.GetComponent<TweenPosition>().PlayForward();
		
		Return_BT.gameObject.SetActive(true);;
		Again_BT.gameObject.SetActive(true);

		Debug.Log("You Lost!");

		// With the time scale at zero, Time.deltaTime is zero, so the clock in Update stops.
		Time.timeScale=0;

		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

	public void ShowNoWayOutUI(){
		NoWayOut_Label.gameObject.SetActive(true);
		NoWayOut_Label.GetComponent<TweenPosition>().PlayForward();
		
		Again_BT.gameObject.SetActive(true);
		
		Return_BT.gameObject.SetActive(true);
		
		Debug.Log("You Lost!");
		Time.timeScale=0;

		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

	public void ShowTimeOutUI(){
		Timeout_Label.gameObject.SetActive(true);
		Timeout_Label.GetComponent<TweenPosition>().PlayForward();
		
		Again_BT.gameObject.SetActive(true);
		
		Return_BT.gameObject.SetActive(true);
		
		Debug.Log("You Lost!");
		
		Time.timeScale=0;

		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

	public void ShowKeyOutUI(){
		KeyOut_Label.gameObject.SetActive(true);
		KeyOut_Label.GetComponent<TweenPosition>().PlayForward();
		
		Again_BT.gameObject.SetActive(true);
		Return_BT.gameObject.SetActive(true);

		Debug.Log("You Lost!");
		Time.timeScale=0;

		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
	#endregion
	#endregion

	/// <summary>
	/// Records the lost state, sets the ad timer flag when an ad was shown, and reloads the current
	/// scene.
	/// </summary>
	public void RestartGame(){
		gm.ReWriteLostStateData();
		
		if(gm.AdShowed){
			GameObject.Find("GHDataConnector").GetComponent<GHDataConnector>().AdTimeCount=true;
		}
		Application.LoadLevel(Application.loadedLevel);
		
		// Start reads the mode from an object named mode_info, so one is created holding the
		// current mode if none exists.
		if(GameObject.Find("mode_info")==null){
			Transform modeInfo=Instantiate(Resources.Load("mode_info",typeof(Transform)),new Vector3(0,0,0),Quaternion.identity) as Transform;
			modeInfo.name="mode_info";
			modeInfo.GetComponent<ModeInfo>().GMode=gMode;
		}
		
		// Undoes the pause set by the losing panels.
		Time.timeScale=1;
		
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

	/// <summary>
	/// The first tap sets tapped, which lets Update start the clock.
	/// </summary>
	public void AddTapTime(){
		normalTap++;
		tapped=true;
	}

	public string GetFormattedTime(float timer){
		string output=string.Empty;

		// Rounds to hundredths first, so 995 ms or more carries into the seconds. For example,
		// 75.5 s gives 1 minute, 15 seconds and 50 hundredths, which formats as "01:15:50", and
		// 1.237 s gives 24 hundredths.
		int hundredths=Mathf.RoundToInt(timer*100);
		int minuteP=hundredths/6000;
		int secP=hundredths/100%60;
		int msP=hundredths%100;

		if(minuteP<10){
			minS="0"+minuteP;
		}else{
			minS=minuteP.ToString();
		}

		if(secP<10){
			secS="0"+secP;
		}else{
			secS=secP.ToString();
		}

		if(msP<10){
			msS="0"+msP;
		}else{
			msS=msP.ToString();
		}

		// Zero minutes drops the minute part: 5.3 s gives 530 hundredths and formats as "05:30".
		if(minuteP>0){
			output=minS+":"+secS+":"+msS;
		}else{
			output=secS+":"+msS;
		}

		return output;
	}



	void Update () {

		// Outside the Playing state nothing is updated, so both counters hold their last values.
		if(gm.CurrentGameState==global::GameState.Playing){
		
			if(tapped){
				normalTimer+=Time.deltaTime;
				timer=normalTimer;			
			}

			tapTime=normalTap;
		
			timeUI.GetComponent<UILabel>().text=GetFormattedTime(timer);
			tapUI.GetComponent<UILabel>().text=tapTime.ToString();
		}else{

		}
	}
}
