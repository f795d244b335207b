/*
 * Tracks progress toward trophy titles in the title data held by SaveFileManager and mirrors it to
 * Google Play achievements. CheckAllTitles rereads the save file and runs one check per title.
 * Each check computes a fill from badges or counters and passes it to ReWriteProgress. That method
 * stores the fill, marks the title "new" once it reaches its section count, and starts a coroutine
 * that pushes the difference online after the achievement list has answered. The check methods
 * touch a title only while its messaged value is "False". SendOutMessage shows the trophy button
 * while any title is "new".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AchievementManager : MonoBehaviour 
{	
	/// <summary>
	/// Replaced in Start by the SaveFileManager on this same GameObject, so that component must sit
	/// beside this one.
	/// </summary>
	public SaveFileManager			SaveManager;
	
	private GameObject				TrophyContainer;
	private LoadingFadeIn 			loader;
	private GHDataConnector			ghData;
	
	/// <summary>
	/// Each entry is a string-to-string dictionary. TitleInfo is indexed by the integer value of a
	/// TrophyTitles member, so the enum order must match the entry order.
	/// </summary>
	private IList LevelInfo			= new List<Dictionary<string, string>>();
	private IList TitleInfo			= new List<Dictionary<string, string>>();
	
	private string					greenLeaderBoardID	= "grp.badge.leaderboard.pelbeno.escapeblueprintlite";
	private string					blueLeaderBoardID	= "grp.badge.leaderboard.pelbeno.escapeblueprint";
	
	private string					leaderBoardID		= string.Empty;
	private int						currentFill			= 0;
	
	private string					googleLBID			= string.Empty;
	private string					googleLBName		= string.Empty;

	/// <summary>
	/// achievementAnswered turns true when the load reports back at all; achievementLoaded turns
	/// true only when it succeeded. RewriteAndroidAchievement waits on the first and then needs the
	/// second before it sends anything.
	/// </summary>
	private	bool					achievementLoaded	= false;
	private	bool					achievementAnswered	= false;
	
	void Start()
	{
		SaveManager = gameObject.GetComponent<SaveFileManager>();
		LevelInfo	= SaveManager.GetLevelInfo();
		TitleInfo	= SaveManager.GetTitleInfo();
		
		TrophyContainer = GameObject.Find ("trophy_container");
		loader = GameObject.Find ("LoadingManager").GetComponent<LoadingFadeIn> ();
		// GHDataConnector is optional. Without it ghData stays null, the leaderboard fields stay
		// empty, and RewriteAndroidAchievement sends nothing.
		if( GameObject.Find("GHDataConnector") )
		{
			ghData = GameObject.Find ("GHDataConnector").GetComponent<GHDataConnector>();
			googleLBID = ghData.GetAndroidLBID();
			googleLBName = ghData.GetAndroidLBName();
		}
		
		GooglePlayManager.ActionScoreSubmited += OnAndroidScoreSubmited;
		GooglePlayManager.ActionAchievementUpdated += OnAchievementUpdated;
		
		GooglePlayManager.ActionAchievementsLoaded += OnAchivmentsLoaded;
		
		// Achievements are requested in every scene; RewriteAndroidAchievement waits for the answer.
		SA_Singleton<GooglePlayManager>.instance.loadAchievements();
	}
	
	// The handlers are static events, so a destroyed manager removes its own.
	void OnDestroy()
	{
		GooglePlayManager.ActionScoreSubmited -= OnAndroidScoreSubmited;
		GooglePlayManager.ActionAchievementUpdated -= OnAchievementUpdated;
		GooglePlayManager.ActionAchievementsLoaded -= OnAchivmentsLoaded;
	}
	
	/// <summary>
	/// Joins the enum name's underscore-separated parts with spaces, so Glory_Fighter becomes
	/// "Glory Fighter".
	/// </summary>
	string GetAchieveMentString(TrophyTitles title)
	{
		string				result		= string.Empty;
		string[] splitTitle = title.ToString().Split('_');
		for( int i=0; i<splitTitle.Length; i++ )
		{
			result += splitTitle[i];
			if( i < splitTitle.Length - 1 )
			{
				result += " ";
			}
		}
		
		return result;
	}
	
		void ReReadSaveData()
	{
		// The lists are cleared before ReadFile runs, and then fetched again so the checks read
		// what ReadFile loaded.
		LevelInfo.Clear ();
		TitleInfo.Clear ();
		SaveManager.ReadFile ();
		LevelInfo = SaveManager.GetLevelInfo ();
		TitleInfo = SaveManager.GetTitleInfo ();
	}
	
	void OnAchivmentsLoaded(GooglePlayResult result)
	{
		// The handler removes itself on the first answer, so only one load result sets the two
		// flags during this manager's life.
		GooglePlayManager.ActionAchievementsLoaded -= OnAchivmentsLoaded;
		achievementAnswered = true;
		if(result.isSuccess)
		{	

			Debug.Log("Achievements Loaded for records (in game play).......");
			achievementLoaded = true;
		}
		else
		{
			Debug.Log("Achievements Loaded error: " + result.message);
		}
	}
	
	
	/// <summary>
	/// Writes the fill as the progress string. It then compares progress against the stored section
	/// count: with sections 3, a fill of 3 or more sets messaged to "new", while a fill of 2 leaves
	/// messaged as it was. The title file is not written here. CheckAllTitles, CheckFirstLampTitle
	/// and CheckSocialMasterTitle write it afterwards.
	/// </summary>
	public void ReWriteProgress( TrophyTitles title, int fill ) 
	{
		int index = (int)title;
		Dictionary<string, string> subData = TitleInfo[index] as Dictionary <string, string>;
			
		subData [TitleDataStruct.progress.ToString ()]  = fill.ToString();
		int	sections = int.Parse( subData[TitleDataStruct.sections.ToString()]);
			// Progress is parsed back from the string just stored, so it always equals fill.
			int progress = int.Parse( subData[TitleDataStruct.progress.ToString()]);
		if( sections <= progress )
		{
			subData[TitleDataStruct.messaged.ToString()]   = "new";
		}
		
		float amount = (float) progress / (float) sections;
		if( amount > 1 )
		{
			amount = 1;
		}
		
		// The online update runs as a coroutine, so ReWriteProgress returns before anything is
		// sent.
		StartCoroutine(RewriteAndroidAchievement( title, fill, sections ));
	}
	
	
	IEnumerator WaitForAchievementLoaded()
	{
		// Checks once per frame until the load has answered, whether it succeeded or failed.
		while( !achievementAnswered )
		{
			yield return null;
		}
	}
	
	/// <summary>
	/// Brings the online achievement up to the local fill. It first waits until OnAchivmentsLoaded
	/// has answered, and sends nothing after a failed load, because currentSteps is read from the
	/// loaded list.
	/// </summary>
	IEnumerator RewriteAndroidAchievement( TrophyTitles title, int fill, int sections )
	{
	
		yield return StartCoroutine( WaitForAchievementLoaded() );
		
		if( ghData != null && achievementLoaded )
			{
				// Builds the achievement name from the lowercased enum name, so Glory_Fighter
				// becomes "achievement_glory_fighter". The ID looked up from it is used only to
				// read the current step. Increment and unlock are called with the name itself.
				string	titleName	= "achievement_" + title.ToString().ToLower();
				// Stays 0 when the achievement is not in the loaded list. In that case the full
				// fill is sent as the increment.
				int		currentStep = 0;
				string	aID = ghData.GetAchievementID( titleName );
				
				if( SA_Singleton<GooglePlayManager>.HasInstance )
				{
					GPAchievement gpa = SA_Singleton<GooglePlayManager>.instance.GetAchievement(aID);
					
					if( gpa != null )
					{
						Debug.Log ( "Title: " + titleName + " current step: " + gpa.currentSteps );
						currentStep	= gpa.currentSteps;
					}
				}
			
			if( fill != currentStep )
			{
				// Multi-section titles send only a positive difference. For example, fill 5 with 3
				// steps online increments by 2, and a lower fill sends nothing. Single-section
				// titles are unlocked instead.
				if( sections != 1 )
				{
					int diff = fill - currentStep;
					
					if( diff > 0 )
					{
						SA_Singleton<GooglePlayManager>.instance.IncrementAchievement(titleName, diff);
						Debug.Log ( "Title: " + titleName + " added step: " + diff.ToString() );
					}

				}
				
				else
				{
					SA_Singleton<GooglePlayManager>.instance.UnlockAchievement(titleName);
				}
				
			}
		
		}
	}

	IEnumerator WaitForTitleInfo()
	{
		// Polls once per frame until TitleInfo holds at least 29 entries. If it never does,
		// SendOutMessage never continues.
		while( TitleInfo.Count < 29 )
		{
			yield return null;
		}	
	}
	
	IEnumerator SendOutMessage()
	{
		yield return StartCoroutine( WaitForTitleInfo() );
		
		bool found 			= false;
		
		// Stops at the first title marked "new". One such title is enough to show the button.
		for( int i=0; i<TitleInfo.Count; i++ )
		{
			Dictionary<string, string> subData = TitleInfo[i] as Dictionary <string, string>;
			string message = subData [TitleDataStruct.messaged.ToString ()];
		
			if( message == "new" )
			{
				found = true;
				break;
			}
		}
		
		if( found && TrophyContainer )
		{
			// Hides the level number label, when it exists, so the trophy button can fade in
			// without overlapping it.
			if( GameObject.Find ("level_num") != null )
				{
				GameObject.Find ("level_num").GetComponent<UILabel>().alpha = 0;
				}
			TrophyContainer.GetComponent<UIButton>().isEnabled = true;
			TrophyContainer.GetComponent<TweenAlpha>().Play();
		}
	}
	
	public void ReadyToSendMessage( )
	{	
		StartCoroutine( SendOutMessage() );
	}
	
	/// <summary>
	/// Called when the player opens the trophy notice. It stops the fade, hides the button and asks
	/// the loader to load "trophy_list".
	/// </summary>
	public void GotMessaged()
	{
		if( TrophyContainer )
		{
			TrophyContainer.GetComponent<TweenAlpha>().enabled = false;
			TrophyContainer.SetActive( false );
		}
		
		loader.ActivateLoading ("trophy_list");
	}
	
	public void RevokeNewMessage( TrophyTitles title )
	{
		int index = (int)title;
		Dictionary<string, string> subData = TitleInfo[index] as Dictionary <string, string>;
		// Stores "True". The title is then neither "new" for SendOutMessage nor "False" for the
		// check methods, so it is no longer shown or updated.
		subData [TitleDataStruct.messaged.ToString ()] = true.ToString ();
		SaveManager.ReWriteTitleFile (TitleInfo);
	}
	
	void TraceBadgeNumber()
	{
		int totalBadge = SaveManager.GetTotalBadges();
		
		// Glory_Fighter takes the total capped at 180. The_One takes the full total. Like the other
		// titles, each is only updated while its message is still "False".
		if( GetTitleMessage( TrophyTitles.Glory_Fighter ) == "False" )
		{
			ReWriteProgress( TrophyTitles.Glory_Fighter, totalBadge < 180 ? totalBadge : 180 );
		}
		
		if( GetTitleMessage( TrophyTitles.The_One ) == "False" )
		{
			ReWriteProgress( TrophyTitles.The_One, totalBadge );
		}
	}
	
	/// <summary>
	/// Returns the raw messaged string. The check methods compare it against "False" exactly.
	/// </summary>
	string GetTitleMessage( TrophyTitles title )
	{
		int index = (int) title;
		Dictionary<string, string> subData = TitleInfo[index] as Dictionary <string, string>;
		return subData [TitleDataStruct.messaged.ToString ()];
	}
	
	int GetTitleProgress( TrophyTitles title )
	{
		int index = (int)title;
		Dictionary<string, string> subData = TitleInfo[index] as Dictionary <string, string>;
		
		return int.Parse ( subData [TitleDataStruct.progress.ToString ()] );
	}
	
	void CheckFreshBreakerTitle()
	{
		int willFill		= 0;
		string message		= GetTitleMessage( TrophyTitles.Fresh_Breaker );
		// Fresh_Breaker needs any time-mode badge on stage 1, and its fill is always 1.
		int result 			= SaveManager.GetStageTimeModeBadge (1);
		if( result > 0 && message == "False" )
		{
			willFill ++;
			ReWriteProgress( TrophyTitles.Fresh_Breaker, willFill );
		}
	}
	
	void CheckFastBreakerTitle()
	{
		int willFill		= 0;
		string message		= GetTitleMessage( TrophyTitles.Fast_Breaker );
		
		if( message == "False" )
		{
			// Scans stages 1 to LevelInfo.Count and stops at the first time-mode badge of 3, so
			// the fill is never more than 1.
			for( int i=0; i<LevelInfo.Count; i++ )
			{
				if( SaveManager.GetStageTimeModeBadge(i+1) == 3 )
				{
					willFill ++;
					ReWriteProgress( TrophyTitles.Fast_Breaker, willFill );
					break;
				}
			}
		}
	}
	
	void CheckCoolHeadTitle()
	{
		int willFill		= 0;
		string message		= GetTitleMessage( TrophyTitles.Cool_Head );
		
		if( message == "False" )
		{
			for( int i=0; i<LevelInfo.Count; i++ )
			{
				// Works like CheckFastBreakerTitle but reads the tap-mode badge.
				if( SaveManager.GetStageTapModeBadge(i+1) == 3 )
				{
					willFill ++;
					ReWriteProgress( TrophyTitles.Cool_Head, willFill );
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Counts the cleared stages in a block of ten, numbered from prison * 10 + 1 to prison * 10 +
	/// 10. For example, prison 2 covers stages 21 to 30. The result ranges from 0 to 10, and a
	/// stage counts when its time-mode badge is above 0.
	/// </summary>
	int CheckClearPrison( int prison )
	{
		int firstStage 	= (prison * 10) + 1;
		int	lastStage	= (prison * 10) + 10;
		
		int result		= 0;
		for( int i=firstStage; i<( lastStage + 1 ); i++ )
		{
			if (SaveManager.GetStageTimeModeBadge( i ) > 0)
			{
				result ++;
			}
		}
		
		return result;
	}
	
	void CheckJailBreakerTitle()
	{
		int willFill		= 0;
		string message		= GetTitleMessage( TrophyTitles.Jail_Breaker );
		
		if( message == "False" )
		{
			// Prison 0 covers stages 1 to 10. Unlike several other checks, a fill of 0 is still
			// written here.
			willFill 		= CheckClearPrison( 0 );
			ReWriteProgress( TrophyTitles.Jail_Breaker, willFill );
			
		}
	}
	
	public void CheckFirstLampTitle()
	{
		int willFill		= 0;
		string message		= GetTitleMessage( TrophyTitles.The_First_Lamp );
		if( message == "False" )
		{
			willFill ++;
			ReWriteProgress ( TrophyTitles.The_First_Lamp, willFill );
			// Writes the title file at once, since this public method does not rely on the final
			// write in CheckAllTitles.
			SaveManager.ReWriteTitleFile (TitleInfo);
		}
	}
	
	void CheckEffortlessTitle()
	{
		int willFill		= 0;
		string message		= GetTitleMessage( TrophyTitles.Effortless );
		
		if( message == "False" )
		{
		
			// Counts the levels whose tap_atk_pass value is 3, capped at 5. For example, seven
			// such levels still give a fill of 5.
			foreach( Dictionary <string, string> subData in LevelInfo)
			{
				int result = int.Parse ( subData[ SaveDataStructure.tap_atk_pass.ToString() ] );
				
				if( result == 3 )
				{
					if(  willFill < 5)
					{
						willFill ++;	
					}
				}
				
			}
			
			ReWriteProgress( TrophyTitles.Effortless, willFill );
		}
	}
	
	void CheckPatientWarriorTitle()
	{
		int willFill		= 0;
		string message		= GetTitleMessage( TrophyTitles.Patient_Warrior );
		
		if( message == "False" )
		{
			// The replay count is capped at 100 before it is stored.
			willFill		= SaveManager.GetReplayTimes();
			
			
			if( willFill >= 100 )
			{
				willFill = 100;
			}
			
			ReWriteProgress( TrophyTitles.Patient_Warrior, willFill );
		}
	}
	
	void CheckLampMasterTitle()
	{
		int willFill		= 0;
		string message		= GetTitleMessage( TrophyTitles.Lamp_Master );
		
		if( message == "False" )
		{
			willFill 		= CheckClearPrison( 1 );
			ReWriteProgress( TrophyTitles.Lamp_Master, willFill );
			
		}
	}
	
	void CheckScrupulousPlannerTitle()
	{
		int willFill		= 0;
		string message		= GetTitleMessage( TrophyTitles.Scrupulous_Planner );
		
		if( message == "False" )
		{
			willFill		= SaveManager.GetTotalPerfect();
			ReWriteProgress( TrophyTitles.Scrupulous_Planner, willFill );
		}
	}
	
	void CheckDeaBodyTitle()
	{
		int willFill		= 0;
		string message		= GetTitleMessage( TrophyTitles.Dead_Body_Maker );
		
		if( message == "False" )
		{
			willFill		= SaveManager.GetTotalDies();
			ReWriteProgress( TrophyTitles.Dead_Body_Maker, willFill );
		}
	}
	
	void CheckTimeHandlerTitle()
	{
		int willFill		= 0;
		string message		= GetTitleMessage( TrophyTitles.Time_Handler );
		
		if( message == "False" )
		{
			willFill 		= CheckClearPrison( 2 );
			ReWriteProgress( TrophyTitles.Time_Handler, willFill );
			
		}
	}
	
	public void CheckSocialMasterTitle()
	{
		// Starts from the stored progress, so each call adds one step. For example, progress 2
		// becomes 3. The file is then written at once.
		int willFill		= GetTitleProgress( TrophyTitles.Social_Master);
		string message		= GetTitleMessage( TrophyTitles.Social_Master );
		if( message == "False" )
		{
			willFill ++;
			ReWriteProgress (TrophyTitles.Social_Master, willFill);
			SaveManager.ReWriteTitleFile (TitleInfo);
		}
	}
	
	/// <summary>
	/// Counts how many of the three given stages have a time-mode badge above 0, giving a value
	/// from 0 to 3.
	/// </summary>
	int CheckLevelsInTimeMode( int stageA, int stageB, int stageC )
	{
		int result = 0;
		
		if( SaveManager.GetStageTimeModeBadge(stageA) > 0 )
		{
			result ++;
		}
		if( SaveManager.GetStageTimeModeBadge(stageB) > 0 )
		{
			result ++;
		}
		if( SaveManager.GetStageTimeModeBadge(stageC) > 0 )
		{
			result ++;
		}
		return result;
	}
	
	void CheckCheeseLoverTitle()
	{
		int willFill = 0;
		string message = GetTitleMessage( TrophyTitles.Cheese_Lover );
		
		if( message == "False" )
		{
			willFill = CheckLevelsInTimeMode( 10,29,31 );
			// A fill of 0 is never written, so the stored progress is left as it was.
			if( willFill > 0 )
			{
				ReWriteProgress( TrophyTitles.Cheese_Lover, willFill );
			}
		}
	}
	
	void CheckRockStarTitle()
	{
		int willFill = 0;
		string message = GetTitleMessage( TrophyTitles.Rock_Star );
		
		if( message == "False" )
		{
			willFill = CheckLevelsInTimeMode( 6,14,34 );
			if( willFill > 0 )
			{
				ReWriteProgress( TrophyTitles.Rock_Star, willFill );
			}
		}
	}
	
	void CheckRescueCaptainTitle()
	{
		int willFill = 0;
		string message = GetTitleMessage( TrophyTitles.Rescue_Captain );

		if( message == "False" )
		{
			willFill = CheckLevelsInTimeMode( 19,38,49 );
			if( willFill > 0 )
			{
				ReWriteProgress( TrophyTitles.Rescue_Captain, willFill );
			}
		}
	}
	
	void CheckTrickMasterTitle()
	{
		int willFill		= 0;
		string message		= GetTitleMessage( TrophyTitles.Trick_Master );
		
		if( message == "False" )
		{
			willFill 		= CheckClearPrison( 3 );
			ReWriteProgress( TrophyTitles.Trick_Master, willFill );
			
		}
	}
	
	void CheckStealingMasterTitle()
	{
		int willFill		= 0;
		string message		= GetTitleMessage( TrophyTitles.Stealing_Master );
		
		if( message == "False" )
		{
			willFill 		= CheckClearPrison( 4 );
			ReWriteProgress( TrophyTitles.Stealing_Master, willFill );
			
		}
	}
	
	void CheckSmartAssTitle()
	{
		int willFill		= 0;
		string message		= GetTitleMessage( TrophyTitles.Smart_Ass );
		
		// Stage 59 needs a time-mode badge above 0, and the fill is always 1.
		if( message == "False" && SaveManager.GetStageTimeModeBadge(59) > 0 )
		{
			willFill 		= 1;
			ReWriteProgress( TrophyTitles.Smart_Ass, willFill );
			
		}
	}
	
	void CheckGhostTitle()
	{
		int willFill		= 0;
		string message		= GetTitleMessage( TrophyTitles.Ghost );
		
		if( message == "False" )
		{
			// Prison 5 covers stages 51 to 60.
			willFill 		= CheckClearPrison( 5 );
			ReWriteProgress( TrophyTitles.Ghost, willFill );
			
		}
	}
	
	void CheckMicKingTitle()
	{
		int willFill		= 0;
		string message		= GetTitleMessage( TrophyTitles.Mic_King );
		
		if( message == "False" )
		{
			willFill		= SaveManager.GetTotalMicShreds();
			ReWriteProgress( TrophyTitles.Mic_King, willFill );
		}
	}
	
	void CheckKingOfEscapeTitle()
	{
		int willFill		= 0;
		string message		= GetTitleMessage( TrophyTitles.King_of_Escape );
		
		if( message == "False" )
		{
			
			// Counts every level whose time_atk_pass value is above 0.
			foreach( Dictionary <string, string> subData in LevelInfo)
			{
				int result = int.Parse ( subData[ SaveDataStructure.time_atk_pass.ToString() ] );
				
				if( result > 0 )
				{
					willFill	++;
				}
			}
			
			if( willFill > 0 )
			{
				ReWriteProgress( TrophyTitles.King_of_Escape, willFill );
			}
		}
	}
	
	/// <summary>
	/// Counts how many of the three stages have a badge of 3 in either time or tap mode. A stage
	/// with 3 in both modes still counts once.
	/// </summary>
	int CheckBadgesInAnyMode( int stageA, int stageB, int stageC )
	{
		int result = 0;
		int timeBadgeA = SaveManager.GetStageTimeModeBadge(stageA);
		int tapBadgeA = SaveManager.GetStageTapModeBadge(stageA);
		
		if( timeBadgeA == 3 || tapBadgeA == 3  )
		{
			result ++;
		}
		int timeBadgeB = SaveManager.GetStageTimeModeBadge(stageB);
		int tapBadgeB = SaveManager.GetStageTapModeBadge(stageB);
		
		if( timeBadgeB == 3 || tapBadgeB == 3 )
		{
			result ++;
		}
		int timeBadgeC = SaveManager.GetStageTimeModeBadge(stageC);
		int tapBadgeC = SaveManager.GetStageTapModeBadge(stageC);
		
		if(  timeBadgeC == 3 || tapBadgeC == 3 )
		{
			result ++;
		}
		return result;
	}
	
	void CheckCraftyPrisonerTitle()
	{
		int willFill = 0;
		string message = GetTitleMessage( TrophyTitles.Crafty_Fox );
		
		if( message == "False" )
		{
			willFill = CheckBadgesInAnyMode( 36,44,47 );
			if( willFill > 0 )
			{
				ReWriteProgress( TrophyTitles.Crafty_Fox, willFill );
			}
		}
	}
	
	void CheckQuickWittedTitle()
	{
		int willFill = 0;
		string message = GetTitleMessage( TrophyTitles.Quick_Witted );

		if( message == "False" )
		{
			willFill = CheckBadgesInAnyMode( 14,34,60 );
			if( willFill > 0 )
			{
				ReWriteProgress( TrophyTitles.Quick_Witted, willFill );
			}
		}
	}
	
	void CheckBraveWarriorTitle()
	{
		int willFill = 0;
		string message = GetTitleMessage( TrophyTitles.Brave_Warrior );

		if( message == "False" )
		{
			willFill = CheckBadgesInAnyMode( 5,13,33 );
			if( willFill > 0 )
			{
				ReWriteProgress( TrophyTitles.Brave_Warrior, willFill );
			}
		}
	}
	
	void CheckGoldFingerTitle()
	{
		int willFill = 0;
		string message = GetTitleMessage( TrophyTitles.Gold_Finger );

		if( message == "False" )
		{
			willFill = CheckBadgesInAnyMode( 56,58,59 );
			if( willFill > 0 )
			{
				ReWriteProgress( TrophyTitles.Gold_Finger, willFill );
			}
		}
	}
	
	void CheckManipulatorTitle()
	{
		int willFill = 0;
		string message = GetTitleMessage( TrophyTitles.Manipulator );

		if( message == "False" )
		{
			willFill = CheckBadgesInAnyMode( 42,43,54 );
			if( willFill > 0 )
			{
				ReWriteProgress( TrophyTitles.Manipulator, willFill );
			}
		}
	}
	
	void CheckPelbenoTitle()
	{
		int willFill = 0;
		string message = GetTitleMessage( TrophyTitles.Daimaku );
		
		if( message == "False" )
		{
			
			// Walks every title index except the last one. It counts the titles whose messaged
			// value is "new" or anything else but "False". Because the other checks run first in
			// CheckAllTitles, a title completed during the same pass is included.
			for( int i=0; i<TitleInfo.Count - 1; i++ )
			{
				TrophyTitles title = (TrophyTitles) i;
				string subMessage = GetTitleMessage( title );
				if( subMessage != "False" )
				{
					willFill ++;
				}
				
				
			}
			
			if( willFill > 0 )
			{
				ReWriteProgress( TrophyTitles.Daimaku, willFill );
			}
		}
	}
	
	void SubmitCurrentBadges()
	{	
		int badges = SaveManager.GetTotalBadges();
		// Sends the total badge count to the Android leaderboard ID read in Start. That ID stays
		// empty when GHDataConnector was not found.
		SA_Singleton<GooglePlayManager>.instance.submitScoreById(googleLBID, badges );
	}
	
	void OnAchievementUpdated(GP_GamesResult result) {
		
		string response = result.response.ToString();
		string achievementName = result.achievementId;
		
		Debug.Log ("Achievement Updated: Name: " + achievementName +"\n status: " + response);
	}
	
	void OnScoreSubmited(ISN_Result result) {
		// Removes itself from GameCenterManager.OnScoreSubmitted and logs the result.
		GameCenterManager.OnScoreSubmitted -= OnScoreSubmited;
		if(result.IsSucceeded) {
			Debug.Log("Score Submited");
		} else{
			Debug.Log("Score Submit Failed");
		}
	}
	
	void OnAndroidScoreSubmited(GP_GamesResult result) {
		// Removes itself on the first answer, so later submissions by this instance are not
		// logged.
		GooglePlayManager.ActionScoreSubmited -= OnAndroidScoreSubmited;
		if(result.isSuccess) {
			Debug.Log("Score Submited");
		} else{
			Debug.Log("Score Submit Failed");
		}
	}
	
	/// <summary>
	/// The save data is reread first so all checks see fresh data. Pelbeno runs after the other
	/// checks so it can count their results. The title file is written once at the end, before the
	/// badge total is sent.
	/// </summary>
	public void CheckAllTitles()
	{
		ReReadSaveData ();
		// TraceBadgeNumber runs right after the reread, so both badge titles use the fresh total.
		TraceBadgeNumber ();
		CheckBraveWarriorTitle ();
		CheckCheeseLoverTitle ();
		CheckCoolHeadTitle ();
		CheckCraftyPrisonerTitle ();
		CheckDeaBodyTitle ();
		CheckEffortlessTitle ();
		CheckFastBreakerTitle ();
		CheckFreshBreakerTitle ();
		CheckGhostTitle ();
		CheckGoldFingerTitle ();
		CheckJailBreakerTitle ();
		CheckKingOfEscapeTitle ();
		CheckLampMasterTitle ();
		CheckManipulatorTitle ();
		CheckMicKingTitle ();
		CheckPatientWarriorTitle ();
		CheckQuickWittedTitle ();
		CheckRescueCaptainTitle ();
		CheckRockStarTitle ();
		CheckScrupulousPlannerTitle ();
		CheckSmartAssTitle ();
		CheckStealingMasterTitle ();
		CheckTimeHandlerTitle ();
		CheckTrickMasterTitle ();
		CheckPelbenoTitle ();
		// Saves the progress and "new" marks from every check in one write.
		SaveManager.ReWriteTitleFile (TitleInfo);
		
		SubmitCurrentBadges();
	}
	
	void Update () 
	{
	
	}
}
