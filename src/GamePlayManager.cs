/*
 * Runs one prison level as a per-frame state machine driven by Update. Awake picks the prison from
 * lvNum and creates the save-file manager. Start loads this level's saved record and dead-body
 * list (both indexed by lvNum-1), sets up the labels, the mode, the key count and an optional ad.
 * Initial_update waits for the ready button and spawns the leader; Playing_update ticks the clock,
 * replays or records hint footsteps and checks the loss and win conditions; End_enter then stops
 * guards and player control. Results are written back through SaveFileManager, and the Alert field
 * switches guard faces and roaming between calm and whole-alert.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;

public class GamePlayManager : MonoBehaviour
{
		/// <summary>
		/// Update switches on this every frame; Initial_update sets Playing, the Playing checks set
		/// End, and PauseGame toggles Pause and Playing.
		/// </summary>
		public GameState CurrentGameState;
	
		public Transform LeaderSpawnPoint;
		public Transform MainCharacterPrefab;
		public Transform MainCharacter;
		public GameObject SoundWavePrefab;
		/// <summary>
		/// Start replaces both arrays from save data: times hold gold and silver, taps hold gold,
		/// silver and bronze.
		/// </summary>
		public float[] TimeLimitation;
		public int[] TapLimitation;
		public GameModeTitle GameStageMode;
		public Transform[] PrisonGuards;
		public Transform[] CellWatchingPoint;
	
		public bool Nothing;
		/// <summary>
		/// While true, Update advances seg by deltaTime/alertTime and resets Alert to nothing once
		/// seg reaches 1, so with alertTime 10 the cool-down lasts about 10 seconds.
		/// </summary>
		public bool stopAlert;
		private float alertTime=10;
	
		/// <summary>
		/// Update reacts only to whole_alert and nothing, then sets informed_alert so guard faces
		/// and roaming change once per switch; lastAlert keeps which of the two it was.
		/// </summary>
		public AlertStatus Alert = AlertStatus.nothing;
		private AlertStatus lastAlert = AlertStatus.nothing;
	
		public CurrentEvent IngState;
	
		public Transform[] ClosingZone;
		public int MaxHp=20;
		public Transform[] ExtraMainDoors;
		/// <summary>
		/// Replaced by gmm.GetFixedMainDoor when hints are shown or recorded; while empty, the
		/// key-out loss check is skipped.
		/// </summary>
		public IList MainLockedDoorList=new List<Transform>();
		/// <summary>
		/// One-based level number: tens pick the prison and units the stage, with multiples of 10
		/// being stage 10 of the lower prison (for example 20 is stage 10 of priv).
		/// </summary>
		public int lvNum=1;
		public bool Win;
	
		public GameMode GMode;
	
		public bool ShowHints;
		public bool RecordHints;
		public bool AdShowed;

		public bool ForceExtendZoom;
	
		const float startYPos=0.2f;
		string HINT_FILE=string.Empty;
		const string UNITY_AD_ANDROID = "UNITY_ADS_ANDROID_GAME_ID";
		const string UNITY_AD_IOS = "UNITY_ADS_IOS_GAME_ID";
		
		GHDataConnector ghData;
	
		float lapseTime;
		/// <summary>
		/// Holds HintStep entries filled by AddFootSteps while recording or by ReadHintData for
		/// replay; PrintHintSteps consumes them in order through hintStepIndex.
		/// </summary>
		IList HintRecords=new List<HintStep>();
	
		Transform fileManager;
		GameMechanism gmm;
		GameItemManager gim;
		bool gcPause;
	
		float seg;
		Transform readyBT;
		Transform startPanel;
		Transform endPanel;
	
		Transform TimeLabel;
		Transform TapLabel;
		Transform hintBox;
		float MaxRadius;
		/// <summary>
		/// keyNum is the total ItemNum of key items in the level; gotKeys turns true once the key
		/// inventory equals it, or at once when the level has no keys.
		/// </summary>
		int keyNum;
		bool gotKeys;
		LoadingFadeIn loader;
		IList savedData;
		IList savedDeadData;
		int badgeGot;
		int mic_num;
		/// <summary>
		/// 100000 stands for no stored best, so the first finished run always becomes the new best.
		/// </summary>
		float bestTime;
		int bestTap;
		int replayTime;
		bool perfect;
		bool turnOnALamp;
	
		int hintStepIndex;
		Transform leftFoot;
		Transform rightFoot;
	
		System.IO.StreamWriter writer;
	
		void Awake()
		{
			// When recording, the hint file lives in persistent data and is created empty if
			// absent before ReWriteHintData overwrites it.
			if(RecordHints){
				HintRecords.Clear();
				HINT_FILE=Application.persistentDataPath+"/hint_"+lvNum.ToString()+".txt";
				if(!File.Exists(HINT_FILE)){
					writer =File.CreateText(HINT_FILE);
					writer.Close();
				}
			}
			// For example lvNum 15 gives 1.5 (priv) and lvNum 10 gives 1.0 (tutorial).
			float stageNum=lvNum/10f;
			GameStageMode=GetModeTitle(stageNum);
		
			Transform managerPrefab=Resources.Load("file_saving_manager", typeof(Transform)) as Transform;
			leftFoot=Resources.Load("hintLeftStep", typeof(Transform)) as Transform;
			rightFoot=Resources.Load("hintRightStep", typeof(Transform)) as Transform;
			// Start, GetFileManager and the save methods all fetch SaveFileManager and
			// AchievementManager from this instance.
			fileManager = Instantiate(managerPrefab,Vector3.zero,Quaternion.identity) as Transform;
			fileManager.name="file_saving_manager";
		
			if(GameObject.Find("FPS")){
				Destroy(GameObject.Find("FPS"));
			}
		}
	
		void Start()
		{
			gmm=transform.GetComponent<GameMechanism>();
			gim=GameObject.Find("GameItems").GetComponent<GameItemManager>();

			// savedData is a list of per-level string dictionaries and savedDeadData a list of
			// Vector3 lists; both are indexed by lvNum-1 and are written back whole.
			savedData=fileManager.GetComponent<SaveFileManager>().GetLevelInfo(); 
			savedDeadData=fileManager.GetComponent<SaveFileManager>().GetDeadBodyInfo(); 
			
			int lvIndex=lvNum - 1;
			Dictionary<string, string> levelInfo = (Dictionary<string, string>)savedData[lvIndex];
			TimeLimitation=new float[2];
			TapLimitation=new int[3];
		
			// Parsed with the invariant culture to match how ReWriteWonStateData writes times
			// back.
			TimeLimitation[0]=float.Parse(levelInfo[SaveDataStructure.time_to_atk_gold.ToString()], CultureInfo.InvariantCulture);
			TimeLimitation[1]=float.Parse(levelInfo[SaveDataStructure.time_to_atk_silver.ToString()], CultureInfo.InvariantCulture);
			TapLimitation[0]=int.Parse(levelInfo[SaveDataStructure.tap_to_atk_gold.ToString()]);
			TapLimitation[1]=int.Parse(levelInfo[SaveDataStructure.tap_to_atk_silver.ToString()]);
			TapLimitation[2]=int.Parse(levelInfo[SaveDataStructure.tap_to_atk_bronze.ToString()]);
			mic_num=int.Parse(levelInfo[SaveDataStructure.mic_shreds.ToString()]);
			replayTime=int.Parse(levelInfo[SaveDataStructure.replay_times.ToString()]);

			// A stored "0" means no best yet.
			string t_best=levelInfo[SaveDataStructure.time_best.ToString()];
			if(t_best!="0"){
				bestTime=float.Parse(t_best, CultureInfo.InvariantCulture);
			}else{
				bestTime=100000;
			}
			string ta_best=levelInfo[SaveDataStructure.tap_best.ToString()];
			if(ta_best!="0"){
				bestTap=int.Parse(ta_best);
			}else{
				bestTap=100000;
			}

			// The second argument of Advertisement.Initialize is test mode, here off.
			Advertisement.Initialize(UNITY_AD_ANDROID,false);

			if(GameObject.Find("GHDataConnector")){
				ghData=GameObject.Find("GHDataConnector").GetComponent<GHDataConnector>();
			}
			TimeLabel=GameObject.Find("time_limit").transform;
			TapLabel=GameObject.Find("tap_limit").transform;
			TimeLabel.gameObject.SetActive(false);
			TapLabel.gameObject.SetActive(false);
		
			// mode_info carries the chosen mode across scene loads and is destroyed after 3
			// seconds; when absent, GMode keeps its inspector value.
			if(GameObject.Find("mode_info")!=null){
				GMode=GameObject.Find("mode_info").GetComponent<ModeInfo>().GMode;
				Destroy(GameObject.Find("mode_info").gameObject,3);
			}	
		
			// Time attack shows the gold and silver times; tap attack shows the three tap limits,
			// each followed by a colon.
			if(GMode==GameMode.time_attack){
				TimeLabel.gameObject.SetActive(true);
				TimeLabel.FindChild("time_gold").GetComponent<UILabel>().text=gmm.GetFormattedTime(TimeLimitation[0]);
				TimeLabel.FindChild("time_silver").GetComponent<UILabel>().text=gmm.GetFormattedTime(TimeLimitation[1]);
				Camera.main.GetComponent<CamMovement>().GoZoomExtend(false);
			}else if(GMode==GameMode.tap_attack){
				TapLabel.gameObject.SetActive(true);
				TapLabel.FindChild("tap_gold").GetComponent<UILabel>().text=TapLimitation[0].ToString()+":";
				TapLabel.FindChild("tap_silver").GetComponent<UILabel>().text=TapLimitation[1].ToString()+":";
				TapLabel.FindChild("tap_bronze").GetComponent<UILabel>().text=TapLimitation[2].ToString()+":";
				Camera.main.GetComponent<CamMovement>().GoZoomExtend(true);
			}
		
			if(ForceExtendZoom){
				Camera.main.GetComponent<CamMovement>().GoZoomExtend(true);
			}
		
			// Sums ItemNum over children named key or key_follow_target; two such items with
			// ItemNum 1 and 2 give keyNum 3.
			Transform GameItems=GameObject.Find("GameItems").transform;
			if(GameItems.FindChild("key")||GameItems.FindChild("key_follow_target")){
				for(int i=0;i<GameItems.childCount;i++){
					if(GameItems.GetChild(i).name=="key"||GameItems.GetChild(i).name=="key_follow_target"){
						keyNum+=GameItems.GetChild(i).GetComponent<ItemGet>().ItemNum;
					}
				}
				print("key num: "+keyNum);
			}else{
				gotKeys=true;
			}
		
			GameObject.Find("stage_mode").transform.GetComponent<UILabel>().text=(GetPrisonName(GameStageMode)+" PRISON");
			GameObject.Find("stage_mode_end").transform.GetComponent<UILabel>().text=(GetGameModeString(GMode)+" MODE");
		
			loader=GameObject.Find("LoadingManager").GetComponent<LoadingFadeIn>();
			// Units digit formatted as two digits: lvNum 23 gives "03", and lvNum 30 gives 0,
			// which is shown as "10".
			string stageNumText="00";
			int stageNumber=lvNum%10;
			if(stageNumber==0){
				stageNumText="10";
			}else{
				stageNumText="0"+stageNumber.ToString();
			}
			GameObject.Find("stage_mode").transform.GetChild(0).GetComponent<UILabel>().text="stage "+stageNumText;
			GameObject.Find("stage_mode_end").transform.GetChild(0).GetComponent<UILabel>().text="stage "+stageNumText;
		
			readyBT=GameObject.Find("ready_bt").transform;
			startPanel=GameObject.Find("Start_Panel").transform;
			endPanel=GameObject.Find("End_Panel").transform;
			hintBox=GameObject.Find("hint_box").transform;
		
			// The hint toggle is offered only in time attack and only after at least 3 recorded
			// replays.
			if(replayTime<3||GMode!=GameMode.time_attack){
				hintBox.gameObject.SetActive(false);
			}
	
			Initial_enter();
			
			// Any older stage_info is replaced by a fresh one holding the stage number 1 to 10.
			if(GameObject.Find("stage_info")!=null){
				Destroy(GameObject.Find("stage_info").gameObject);
			}
			Transform infoPrefab=Resources.Load("stage_info", typeof(Transform)) as Transform;
			Transform stageInfo=Instantiate(infoPrefab,Vector3.zero,Quaternion.identity) as Transform;
			stageInfo.name="stage_info";
			if(stageNumber==0){
				stageInfo.GetComponent<StageInfo>().StageNumber=10;
			}else{
				stageInfo.GetComponent<StageInfo>().StageNumber=stageNumber;				
			}
		
			DrawDeadBody();
			Application.targetFrameRate=100;
			bool noAd=false;
			// The first try at levels 1 to 3 never shows an ad.
			if(replayTime==0&&lvNum<4){
				noAd=true;
			}
			if(ghData!=null&&!noAd){
				Debug.Log("ghData.ShowAd: "+ghData.ShowAd);
				// An ad shows only when the connector asks for one and AdTimeCount is false; a
				// finished ad sets AdTimeCount, and End_enter also sets it whenever AdShowed.
				if(ghData.ShowAd&&!ghData.AdTimeCount){
					Debug.Log("Advertisement.isReady: "+Advertisement.isReady());
					if(Advertisement.isReady()){
						AdShowed=true;
						ShowOptions options = new ShowOptions();
						options.pause = true;
						options.resultCallback = result => {
						if (result == ShowResult.Finished) {
							ghData.AdTimeCount=true;
							}
						};
						Advertisement.Show(null, options);
					}
				}
			}
		}
		/// <summary>
		/// Spawns a body at each stored position with a random yaw between 0 and 359 degrees,
		/// mirrored on z at random through a -1 scale; positions equal to (0, 0.15, 0) are skipped.
		/// </summary>
		void DrawDeadBody(){
			Transform body=Resources.Load("dead_body", typeof(Transform)) as Transform;
			int lvIndex=lvNum-1;
			List<Vector3> dList=(List<Vector3>) savedDeadData[lvIndex];
			foreach(Vector3 pos in dList){
				int randNum=UnityEngine.Random.Range(0,2);
				float zSign=1;
				if(randNum==0){
					zSign=-1;
				}
				if(pos!=new Vector3(0,0.15f,0)){
					Quaternion randDir=Quaternion.Euler(0,UnityEngine.Random.Range(0f,359f),0);
					GameObject bStone = Instantiate(body.gameObject, pos,randDir) as GameObject;
					bStone.transform.localScale=new Vector3(1,1,zSign);
				}
			}	
		}
		public void TurnOnALamp(){
			turnOnALamp=true;
		}
		public int GetBadgets(){
			return badgeGot;
		}
		public int GetStageMicNum(){
			return mic_num;
		}
		public SaveFileManager GetFileManager(){
			return fileManager.GetComponent<SaveFileManager>();
		}
		/// <summary>
		/// ReWriteLostStateData uses this before it saves the replay count.
		/// </summary>
		public void AddReplayTime(){
			replayTime+=1;
		}
		//char action
		public void AddFootSteps(bool right, Vector3 pos,Quaternion dir){
			// Stamps the step with the current lapseTime so replay can time it against a new run's
			// clock.
			HintRecords.Add(new HintStep(right,lapseTime,pos,dir));
		}
		//save hint play data to txt
		void ReWriteHintData(){
			// Each line reads right;time;x,y,z;qx,qy,qz,qw. The last line has no newline so the
			// '\n' split in ReadHintData yields no empty entry, which bool.Parse would reject.
			File.WriteAllText(HINT_FILE, string.Empty);
			writer = new System.IO.StreamWriter(HINT_FILE);
			for(int i=0;i<HintRecords.Count;i++){
				HintStep hStep=(HintStep)HintRecords[i];
				string step=hStep.right.ToString()+";"+hStep.time.ToString(CultureInfo.InvariantCulture)+";"+hStep.pos.x.ToString(CultureInfo.InvariantCulture)+","+hStep.pos.y.ToString(CultureInfo.InvariantCulture)+","
							+hStep.pos.z.ToString(CultureInfo.InvariantCulture)+";"+hStep.rotate.x.ToString(CultureInfo.InvariantCulture)+","+hStep.rotate.y.ToString(CultureInfo.InvariantCulture)+","+hStep.rotate.z.ToString(CultureInfo.InvariantCulture)+","
							+hStep.rotate.w.ToString(CultureInfo.InvariantCulture);
				if(i<HintRecords.Count-1){
					writer.WriteLine(step);
				}else{
					writer.Write(step);
				}
			}
			writer.Close();
		}
	
		/// <summary>
		/// Replays from the Resources text asset hint_N, not from the persistent file that
		/// recording writes. The Trim on the rotation strips a trailing carriage return left by
		/// CRLF line endings.
		/// </summary>
		void ReadHintData(){
			HintRecords.Clear();
			string fileName="hint_"+lvNum.ToString();
			TextAsset hintData=Resources.Load(fileName) as TextAsset; 
			string[] hintLines=hintData.text.Split(new char[] { '\n'});
			foreach(string stepLine in hintLines){
				string[] hArr=stepLine.Split(new char[] {';' });
				bool right=bool.Parse(hArr[0]);
				float stepTime=float.Parse(hArr[1], CultureInfo.InvariantCulture);
				string position=hArr[2];
				string[] pArr=position.Split(new char[] {','});
				Vector3 pos=new Vector3(float.Parse(pArr[0], CultureInfo.InvariantCulture),float.Parse(pArr[1], CultureInfo.InvariantCulture),float.Parse(pArr[2], CultureInfo.InvariantCulture));
				string rotates=hArr[3].Trim();
				string[] rArr=rotates.Split(new char[] {','});
	
				Quaternion rot=new Quaternion(float.Parse(rArr[0], CultureInfo.InvariantCulture),float.Parse(rArr[1], CultureInfo.InvariantCulture),float.Parse(rArr[2], CultureInfo.InvariantCulture),float.Parse(rArr[3], CultureInfo.InvariantCulture));
	
				HintRecords.Add(new HintStep(right,stepTime,pos,rot));
			}
		}
		/// <summary>
		/// Places at most one footprint per frame once its timestamp has passed, so two steps due
		/// in the same frame appear on consecutive frames.
		/// </summary>
		void PrintHintSteps(){
			if(hintStepIndex<HintRecords.Count){
				HintStep hStep=(HintStep)HintRecords[hintStepIndex];
				Transform footPrint=leftFoot;
				if(hStep.right){
					footPrint=rightFoot;
				}
				if(hStep.time<=lapseTime){
					Instantiate(footPrint,hStep.pos,hStep.rotate);
					hintStepIndex+=1;
				}
			}
		}
		/// <summary>
		/// Unlocks time attack on the next level (savedData[lvNum]) unless this is stage 10, and
		/// unlocks tap attack here. Stored pass values are only raised, never lowered. In time
		/// attack, using hints caps the badge at 1, so a gold time with hints scores 1; tap badges
		/// ignore hints.
		/// </summary>
		void ReWriteWonStateData(GameMode gMode){
			bool unlocked=true;
			int lvIndex=lvNum-1;
		
			int tapLapsed=gmm.GetTapLapsed();
			float timeLapsed=gmm.GetTimeLapsed();
			
			Dictionary<string, string> levelInfo = (Dictionary<string, string>)savedData[lvIndex];
			Dictionary<string, string> nextLevelInfo=null;
			int orginalTimePass=int.Parse(levelInfo[SaveDataStructure.time_atk_pass.ToString()]);
			int orginalTapPass=int.Parse(levelInfo[SaveDataStructure.tap_atk_pass.ToString()]);
	
			// Adds the mics collected this run to the stored total, which is written back below.
			mic_num+=gim.GetGotItemNum(GameItems.mic);
			
			// The first ally with HP under 20 sets perfect false and ends the loop, an ally at
			// exactly 20 sets it true, and any other value leaves it unchanged.
			foreach(Transform ally in gmm.FellowList){
				int hp=ally.GetComponent<HPManager>().GetCurrentHP();
				if(hp<20){
					perfect=false;
					break;
				}else if(hp==20){
					perfect=true;
				}
			}
			if(gMode==GameMode.time_attack){
				if(lvNum%10!=0){
					// Index lvNum is the next level, since this level's index is lvNum-1.
					nextLevelInfo=(Dictionary<string, string>)savedData[lvNum];
					nextLevelInfo[SaveDataStructure.time_atk.ToString()]=unlocked.ToString();
				}
				levelInfo[SaveDataStructure.tap_atk.ToString()]=unlocked.ToString();
				if(timeLapsed<bestTime){
					levelInfo[SaveDataStructure.time_best.ToString()]=timeLapsed.ToString(CultureInfo.InvariantCulture);
					bestTime=timeLapsed;
				}
				if(timeLapsed<TimeLimitation[0]){
					if(!ShowHints){
						levelInfo[SaveDataStructure.time_atk_pass.ToString()]="3";
						badgeGot=3;
					}else{
						if(orginalTimePass<=1){
							levelInfo[SaveDataStructure.time_atk_pass.ToString()]="1";
						}
						badgeGot=1;
					}
				}else if(timeLapsed<TimeLimitation[1]){
					if(!ShowHints){
						if(orginalTimePass<=2){
							levelInfo[SaveDataStructure.time_atk_pass.ToString()]="2";
						}
						badgeGot=2;
					}else{
						if(orginalTimePass<=1){
							levelInfo[SaveDataStructure.time_atk_pass.ToString()]="1";
						}
						badgeGot=1;
					}
				}else{
					if(orginalTimePass<=1){
						levelInfo[SaveDataStructure.time_atk_pass.ToString()]="1";
					}
					badgeGot=1;
				}
				if(perfect){
					levelInfo[SaveDataStructure.time_atk_perfect.ToString()]="True";
				}
	
			}else if(gMode==GameMode.tap_attack){
	
				if(tapLapsed<bestTap){
					levelInfo[SaveDataStructure.tap_best.ToString()]=tapLapsed.ToString();
					bestTap=tapLapsed;
				}
				// Limits are inclusive: with a gold limit of 12, a run of exactly 12 taps earns 3.
				if(tapLapsed<=TapLimitation[0]){
					levelInfo[SaveDataStructure.tap_atk_pass.ToString()]="3";
					badgeGot=3;
				}else if(tapLapsed<=TapLimitation[1]){
					if(orginalTapPass<=2){
						levelInfo[SaveDataStructure.tap_atk_pass.ToString()]="2";
					}
					badgeGot=2;						
				}else if(tapLapsed<=TapLimitation[2]){
					if(orginalTapPass<=1){
						levelInfo[SaveDataStructure.tap_atk_pass.ToString()]="1";
					}
					badgeGot=1;				
				}else{
					if(orginalTapPass<1){
						levelInfo[SaveDataStructure.tap_atk_pass.ToString()]="0";
					}
					badgeGot=0;				
				}
				if(perfect){
					levelInfo[SaveDataStructure.tap_atk_perfect.ToString()]="True";
				}
			}
			if(turnOnALamp){
				fileManager.GetComponent<AchievementManager>().CheckFirstLampTitle();
			}
			levelInfo[SaveDataStructure.mic_shreds.ToString()]=mic_num.ToString();
			fileManager.GetComponent<SaveFileManager>().ReWriteSavedFile(savedData);
		}
		/// <summary>
		/// Each loss or exit without a win adds one replay; after three replays Start offers the
		/// hint toggle in time attack.
		/// </summary>
		public void ReWriteLostStateData(){
			int lvIndex=lvNum-1;
			Dictionary<string, string> levelInfo = (Dictionary<string, string>)savedData[lvIndex];
			AddReplayTime();
			levelInfo[SaveDataStructure.replay_times.ToString()]=replayTime.ToString();
			fileManager.GetComponent<SaveFileManager>().ReWriteSavedFile(savedData);
		}
		/// <summary>
		/// Appends each remaining fellow's x,z at height 0.15 to this level's list, so DrawDeadBody
		/// shows them in later tries.
		/// </summary>
		public void ReWriteDeadData(){
			int lvIndex=lvNum-1;
			List<Vector3> dList=(List<Vector3>) savedDeadData[lvIndex];
			if(gmm.FellowList.Count>0){
				foreach(Transform ally in gmm.FellowList){
					Vector3 appearPlace=new Vector3(ally.position.x,0.15f,ally.position.z);
					dList.Add(appearPlace);
				}
			}
			fileManager.GetComponent<SaveFileManager>().ReWriteDeadFile(savedDeadData);
		}
		public int GetBestTap(){
			return bestTap;
		}
		public float GetBestTime(){
			return bestTime;
		}
		public bool AnyHurting(){
			bool hurting=false;
			foreach(Transform guard in PrisonGuards){
				if(guard.GetComponent<GuardAIManager>().GetHurting()){
					hurting=true;
					break;
				}
			}
			return hurting;
		}
		/// <summary>
		/// Ranges are half-open, (0,1] and so on up to (5,6]; anything outside falls back to
		/// tutorial.
		/// </summary>
		GameModeTitle GetModeTitle(float stageNum){
			if(stageNum>0&&stageNum<=1)return GameModeTitle.tutorial;
			if(stageNum>1&&stageNum<=2)return GameModeTitle.priv;
			if(stageNum>2&&stageNum<=3)return GameModeTitle.common;
			if(stageNum>3&&stageNum<=4)return GameModeTitle.challenger;
			if(stageNum>4&&stageNum<=5)return GameModeTitle.mystery;
			if(stageNum>5&&stageNum<=6)return GameModeTitle.hell;
		
			return GameModeTitle.tutorial;
		
		}
		string GetPrisonName(GameModeTitle mode){
			switch(mode){
					case GameModeTitle.challenger:
						return "Challenger";
					case GameModeTitle.common:
						return "Common";
					case GameModeTitle.hell:
						return "Infernal";
					case GameModeTitle.mystery:
						return "Mystery";
					case GameModeTitle.priv:
						return "Private";
					case GameModeTitle.tutorial:
						return "Noob";
					default:
					return string.Empty;
				}
		}
		string GetGameModeString(GameMode mode){
			switch(mode){
					case GameMode.normal:
						return "Normal";
					case GameMode.tap_attack:
						return "Tap Attack";
					case GameMode.time_attack:
						return "Time Attack";
					default:
					return string.Empty;
				}
		}
		public Transform GetMainCharacter(){
			return MainCharacter;
		}
		void KillMainCharacter(){
			if(MainCharacter!=null){
				MainCharacter.GetComponent<CharacterClickController>().enabled=false;
				MainCharacter.GetComponent<NavMeshAgent>().enabled=false;
			}
		}
		public string GetGameModeColor(){
			switch(GameStageMode){
				case GameModeTitle.tutorial:
					return "3";
				case GameModeTitle.priv:
					return "3_green";
				case GameModeTitle.common:
					return "3_yellow";
				case GameModeTitle.challenger:
					return "3_pink";
				case GameModeTitle.mystery:
					return "3_purple";
				case GameModeTitle.hell:
					return "3_red";
				default:
					return string.Empty;
				}
		}
		/// <summary>
		/// True as soon as any ally in gmm.Allies reaches HP 0; with no allies it is false.
		/// </summary>
		bool IsAllyHpDone(){
			bool done=false;
			if(gmm.Allies.Length>0){
				foreach(Transform ally in gmm.Allies){
					if(ally.GetComponent<HPManager>().HP==0){
						done=true;
						break;
					}
				}
			}
			return done;
		}
	
		/// <summary>
		/// After 0.3 seconds the leader shouts and two sound-wave effects spawn 0.25 seconds apart,
		/// with arguments 1.7 and 1.4; a missing leader skips the effects.
		/// </summary>
		IEnumerator StartFXForMainCharacter(){
			yield return new WaitForSeconds(0.3f);
			SoundWavePrefab=Resources.Load("sound_repond", typeof(GameObject)) as GameObject;
			if(GetMainCharacter()!=null){
				GetMainCharacter().GetComponent<CharacterHud>().SayHey("Let's go!");
				GameObject circle = Instantiate(SoundWavePrefab,GetMainCharacter().position,Quaternion.identity) as GameObject;
				circle.GetComponent<SoundRepondOut>().StartReachOut(1.7f);
				yield return new WaitForSeconds(0.25f);
				GameObject circleB = Instantiate(SoundWavePrefab,GetMainCharacter().position,Quaternion.identity) as GameObject;
				circleB.GetComponent<SoundRepondOut>().StartReachOut(1.4f);
			}
		}
	
		void Initial_enter()
		{
			endPanel.GetComponent<UIPanel>().alpha=0;
		}
	
		void Initial_update()
		{
			// Hint replay and recording both run FixPrisonPosition and GetFixedMainDoor, so
			// recorded steps replay against the layout those calls produce.
			if(readyBT.GetComponent<GUINotififcation>().GetPressState()){
				if(hintBox.gameObject.activeSelf&&hintBox.GetComponent<UIToggle>().value){
					ShowHints=true;
				}else{
					ShowHints=false;
				}
			
				if(ShowHints){
					if(gmm.Allies.Length>0){
						gmm.FixPrisonPosition();
						MainLockedDoorList.Clear();
						MainLockedDoorList=gmm.GetFixedMainDoor();
					}
					ReadHintData();
				}
			
				if(RecordHints){
					if(gmm.Allies.Length>0){
						gmm.FixPrisonPosition();
						MainLockedDoorList.Clear();
						MainLockedDoorList=gmm.GetFixedMainDoor();
					}
				}
				Destroy(GameObject.Find("Init_Panel"));
				startPanel.GetComponent<TweenAlpha>().PlayForward();
				// The leader spawns at the spawn point's x and z but at height startYPos, and
				// joins gmm's fellows before play starts.
				Vector3 leaderAppearPos=new Vector3(LeaderSpawnPoint.position.x,startYPos,LeaderSpawnPoint.position.z);
				MainCharacter=Instantiate(MainCharacterPrefab,leaderAppearPos,Quaternion.identity) as Transform;
				StartCoroutine(StartFXForMainCharacter());
				gmm.AddFellow(MainCharacter.transform);
				CurrentGameState=GameState.Playing;
			}
		}
	
		/// <summary>
		/// True when no extra main door is locked; an empty array counts as true.
		/// </summary>
		bool CheckExtraMainDoors(){
			bool done=true;
			if(ExtraMainDoors.Length>0){
				foreach(Transform door in ExtraMainDoors){
					if(door.GetComponentInChildren<OpenDoors>().Locked){
						done=false;
						break;
					}
				}
			}
			return done;
		}
	
		bool CheckMainLockedDoorList(){
			bool done=true;
			if(MainLockedDoorList.Count>0){
				foreach(Transform door in MainLockedDoorList){
					// Null entries are skipped, so destroyed doors do not block the result.
					if(door!=null&&door.GetComponentInChildren<OpenDoors>().Locked){
						done=false;
						break;
					}
				}
			}
			return done;
		}
		void Playing_update()
		{
			// lapseTime starts counting only in Playing, which is the clock the hint timestamps
			// use.
			lapseTime+=Time.deltaTime;
	
			if(ShowHints){
				PrintHintSteps();
			}
			
			// Loss by death: the leader or any ally at HP 0.
			if(MainCharacter.GetComponent<HPManager>().HP==0||IsAllyHpDone()){
				ReWriteDeadData();
				End_enter();
				gmm.ShowLostUI();
				CurrentGameState=GameState.End;
			}
		
			if(ClosingZone!=null&&ClosingZone.Length>0){
				foreach(Transform closeZone in ClosingZone){
					if(closeZone.GetComponent<ClosedZone>().NoWayOut()){
						ReWriteDeadData();
						End_enter();
						gmm.ShowNoWayOutUI();
						CurrentGameState=GameState.End;
						break;
					}
				}
			}
		
			// Key-out loss: once all keys are collected (or none exist), an empty key inventory
			// with any main or extra door still locked ends the run.
			if(gotKeys&&MainLockedDoorList.Count>0){
				int keyRest=gim.ItemCollection[GameItems.key];
				if(keyRest==0){
					if(!CheckMainLockedDoorList()||!CheckExtraMainDoors()){
						ReWriteDeadData();
						End_enter();
						gmm.ShowKeyOutUI();
						CurrentGameState=GameState.End;
					}
				}
			}
		
			if(gmm.GetWonStates()){
				// The recorded hints are saved before the win data so a winning run leaves its
				// path on disk.
				if(RecordHints){
					ReWriteHintData();
				}
				ReWriteWonStateData(GMode);
				End_enter();
				gmm.ShowWinningUI(GMode);
				Win=true;
				fileManager.GetComponent<AchievementManager>().CheckAllTitles();
				CurrentGameState=GameState.End;
			}
		}
		/// <summary>
		/// Freezes the level: behaviour trees are disabled, moving guard agents stopped, player
		/// input and navigation turned off, and the fellow list cleared.
		/// </summary>
		void End_enter()
		{
			if(AdShowed){
				ghData.AdTimeCount=true;
			}
			if(GameObject.Find("menu_container")){
				Destroy(GameObject.Find("menu_container"));
			}
			endPanel.GetComponent<TweenAlpha>().PlayForward();
			GameObject.Find("stage_mode_end").GetComponent<TweenPosition>().PlayForward();
			foreach(Transform guard in PrisonGuards){
				BehaviorDesigner.Runtime.BehaviorTree[] btArr=guard.GetComponents<BehaviorDesigner.Runtime.BehaviorTree>();
				foreach(BehaviorDesigner.Runtime.BehaviorTree bt in btArr){
					bt.DisableBehavior();
				}
				if(guard.GetComponent<NavMeshAgent>().hasPath){
					guard.GetComponent<NavMeshAgent>().Stop();
				}
			}
			System.GC.Collect();
			KillMainCharacter();
			gmm.FellowList.Clear();
			Resources.UnloadUnusedAssets();
		}
		void End_update()
		{
		}
	
		/// <summary>
		/// t grows by deltaTime/cdTime, so the unload and collect run after about cdTime seconds;
		/// gcPause stays true until then, so Update keeps only one countdown running.
		/// </summary>
		IEnumerator ForceGarbageCollection(float cdTime){
			float t=0;
			while(t<1){
				gcPause=true;
				t+=Time.deltaTime/cdTime;
				yield return null;
			}
			if(t>=1&&gcPause){
				Resources.UnloadUnusedAssets();
				System.GC.Collect();
				gcPause=false;
			}
		}
		/// <summary>
		/// Exclamation goes on every guard with a second argument of 0; other faces go only on
		/// guards that are not chasing.
		/// </summary>
		void SetGuardAlertFace(GuardFaceIcon face){
			foreach(Transform guard in PrisonGuards){
				if(face==GuardFaceIcon.exclamation){
					guard.GetComponent<GuardLightDetection>().ActivateFaceUI(GuardFaceIcon.exclamation,0);
				}else{
					if(!guard.GetComponent<GuardAIManager>().GetChasing()){
						guard.GetComponent<GuardLightDetection>().ActivateFaceUI(face);
					}
				}
			}
		}
		void SetGuardToRoam(bool on){
			foreach(Transform guard in PrisonGuards){
				if(on){
					guard.GetComponent<GuardAIManager>().StartToRoam();
				}else{
					guard.GetComponent<GuardAIManager>().StopToRoam();
				}
			} 
		}
		/// <summary>
		/// Restarts the cool-down from zero and stops it.
		/// </summary>
		public void ResetAlert(){
			seg=0;
			stopAlert=false;
		}
		public void CancelAlert(){
			// The cool-down starts only when every guard reports StopAlert and the last raised
			// alert was whole_alert.
			if(CheckAllStopAlert()&&lastAlert==AlertStatus.whole_alert){
				stopAlert=true;
			}
		}
	
		public void GoNextStage()
		{
			// Level 60 leads to end_story; otherwise the scene name is "stage{tens}-{units+1}", so
			// lvNum 23 loads "stage2-4".
			if(lvNum!=60){
				int mode=lvNum/10;
				int map=lvNum%10;
				// A new mode_info carries GMode into the next scene when none exists yet.
				if(GameObject.Find("mode_info")==null){
					Transform modeInfo=Instantiate(Resources.Load("mode_info", typeof(Transform)),Vector3.zero,Quaternion.identity) as Transform;
					modeInfo.name="mode_info";
					modeInfo.GetComponent<ModeInfo>().GMode=GMode;
				}
			
				string lvName="stage"+mode.ToString()+"-"+(map+1).ToString();
				loader.ActivateLoading(lvName);
			}else{
				loader.ActivateLoading("end_story");
			}
			Time.timeScale=1.0f;
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
		}
	
		public void PauseGame(bool pause)
		{
			// Pausing parks every agent at its own position and broadcasts OnPauseGame to all
			// GameObjects, without requiring a receiver; resuming broadcasts OnResumeGame.
			if(pause){
				if(MainCharacter!=null){
					MainCharacter.GetComponent<NavMeshAgent>().SetDestination(MainCharacter.position);
				}
				foreach(Transform guard in PrisonGuards){
					if(guard.GetComponent<NavMeshAgent>().enabled){
						guard.GetComponent<NavMeshAgent>().SetDestination(guard.position);
					}
				}
				
				UnityEngine.Object[] gameObjects = FindObjectsOfType(typeof(GameObject));
				foreach(GameObject gameObject in gameObjects)
					gameObject.SendMessage("OnPauseGame", SendMessageOptions.DontRequireReceiver);
				CurrentGameState=GameState.Pause;

			}else{
				UnityEngine.Object[] gameObjects = FindObjectsOfType(typeof(GameObject));
				foreach(GameObject gameObject in gameObjects)
					gameObject.SendMessage("OnResumeGame", SendMessageOptions.DontRequireReceiver);
				CurrentGameState=GameState.Playing;
			}
		}
	
		string GetBaseLvName(int index){
			switch(index){
				case 0:
					return "noob";
				case 1:
					return "private";
				case 2:
					return "common";
				case 3:
					return "challenger";
				case 4:
					return "mystery";
				case 5:
					return "hell";
				default:
					return " ";
			}
		}
	
		public void GoSelector()
		{		

			// A run left without a win still counts as a replay.
			if(!Win){
				ReWriteLostStateData();
			}
			int mode=lvNum/10;
		
			// Stage 10 belongs to the lower prison: lvNum 20 gives index 1 ("private_selector")
			// and lvNum 23 gives index 2 ("common_selector").
			if(lvNum%10==0){
				mode-=1;
			}
			string lvName=GetBaseLvName(mode)+"_selector";
			Time.timeScale=1.0f;
			loader.ActivateLoading(lvName);
		
		}
	
		/// <summary>
		/// True only when every guard has StopAlert set; an empty guard array counts as true.
		/// </summary>
		bool CheckAllStopAlert(){
			foreach(Transform guard in PrisonGuards){
				if(!guard.GetComponent<GuardLightDetection>().StopAlert){
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// Shows the effect, emits a sound wave with argument 4 and uses up one fart item; nothing
		/// happens without a leader.
		/// </summary>
		public void MakeFartSound (){
			if(MainCharacter){
				MainCharacter.GetComponent<CharacterHud>().Fart();
				MainCharacter.GetComponent<CreateFootPrints>().FartSoundWave(4);
				gim.Fart_Leave();
				gim.UseItem(GameItems.fart,1);
			}
		}
	
		public void GoToThrowMode(){
			if(MainCharacter!=null){
				MainCharacter.GetComponent<CharacterClickController>().SetIntoThrowMode();
			}
		}
	
		// Update is called once per frame
		void Update ()
		{
			// Polled every frame until the key inventory matches keyNum, which enables the key-out
			// check in Playing_update.
			if(!gotKeys){
				int keyRest=gim.ItemCollection[GameItems.key];
				if(keyRest==keyNum){
					gotKeys=true;
				}
			}
		
			switch (CurrentGameState)
			{
			case GameState.Initial : 
				Initial_update();
				break;
			case GameState.Playing : 
				Playing_update();
				break;
			case GameState.End : 
				End_update(); 
				break;
			case GameState.Pause: 
				break;
			}
		
			// Runs after the state update in the same frame, so alert changes made during
			// Playing_update take effect at once.
			if(Alert==AlertStatus.whole_alert){
				SetGuardAlertFace(GuardFaceIcon.exclamation);
				SetGuardToRoam(true);
				Alert=AlertStatus.informed_alert;
				lastAlert=AlertStatus.whole_alert;
			}else if(Alert==AlertStatus.nothing){
				SetGuardAlertFace(GuardFaceIcon.happy);
				SetGuardToRoam(false);
				Alert=AlertStatus.informed_alert;
				lastAlert=AlertStatus.nothing;
			}
		
			if(stopAlert){
				seg+=Time.deltaTime/alertTime;
				if(seg>=1f){
					stopAlert=false;
					Alert=AlertStatus.nothing;
					seg=0;
				}
			}
		
		
			// Starts a new countdown whenever none is running, so unloading and collection repeat
			// about every 10 seconds.
			if(!gcPause){
				StartCoroutine(ForceGarbageCollection (10));
			}
		}
	
		void Quit(){
			System.GC.Collect();
			Resources.UnloadUnusedAssets();
		}
}
