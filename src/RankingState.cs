/*
 * Submits the player's total badges to a Google Play leaderboard on Start and shows their
 * friends-only rank once the boards load, falling back to a prompt text. The leaderboard id and
 * name come from the connector, and Start connects first if needed. Each result handler
 * unsubscribes itself, so it runs once, and OnDestroy removes both in case no result arrived.
 */
using UnityEngine;

public class RankingState : MonoBehaviour
{
		public SaveFileManager SFM;
		public UILabel RankPosition;
		private string greenLeaderBoardID = "YOUR_LITE_LEADERBOARD_ID";
		private string blueLeaderBoardID = "YOUR_LEADERBOARD_ID";
		private string leaderBoardID = string.Empty;
		private string googleLBName = string.Empty;
		private string googleLBID = string.Empty;
		private string checkLB = "Check your progress in Leaderboards -->";

		// Use this for initialization
		void Start ()
		{
				int badges = SFM.GetTotalBadges ();

		if(GameObject.Find("GHDataConnector")){
			// Without a connector the id stays empty.
			googleLBID = GameObject.Find("GHDataConnector").GetComponent<GHDataConnector>().GetAndroidLBID();
			googleLBName = GameObject.Find("GHDataConnector").GetComponent<GHDataConnector>().GetAndroidLBName();
		}

		GooglePlayManager.ActionScoreSubmited += OnAndroidScoreSubmited;
		GooglePlayManager.ActionLeaderboardsLoaded += OnLeaderBoardsLoaded;

		if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED){
			Debug.Log("Player Connected");
		}else{
			//连接到GooglePlay开始验证
			SA_Singleton<GooglePlayConnection>.instance.connect();

			Debug.Log("Player disconnected");
		}

		SA_Singleton<GooglePlayManager>.instance.submitScoreById (googleLBID, badges);
		SA_Singleton<GooglePlayManager>.instance.loadLeaderBoards ();
		// The prompt text shows until OnLeaderBoardsLoaded replaces it with a rank.
		RankPosition.text = checkLB;
		}

		// The handlers are static events, so a destroyed component removes its own.
		void OnDestroy ()
		{
				GooglePlayManager.ActionScoreSubmited -= OnAndroidScoreSubmited;
				GooglePlayManager.ActionLeaderboardsLoaded -= OnLeaderBoardsLoaded;
		}

		// Google
		public void ShowLeaderboard () {
		SA_Singleton<GooglePlayManager>.instance.ShowLeaderBoardById (googleLBID);
		}

		void OnAndroidScoreSubmited(GP_GamesResult result){
				GooglePlayManager.ActionScoreSubmited -= OnAndroidScoreSubmited;
				if(result.isSuccess){
			Debug.Log("Score Submited");
		}else{
			Debug.Log("Score Submit Failed");
		}
		}
		
		void OnLeaderBoardsLoaded(GooglePlayResult result){
			
			GooglePlayManager.ActionLeaderboardsLoaded -= OnLeaderBoardsLoaded;
		
			if(result.isSuccess){
				
				
				// A board id missing from the loaded list keeps the prompt and stops here.
				if(SA_Singleton<GooglePlayManager>.instance.GetLeaderBoard(googleLBID) == null) {
					Debug.Log("Leader boards loaded, " + googleLBID + " not found in leader boards list");
				
					RankPosition.text = checkLB;

					return;
				}
			
				GPLeaderBoard lb = SA_Singleton<GooglePlayManager>.instance.GetLeaderBoard(googleLBID);		//game target
				GPScore cur_sc = lb.GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME,GPCollectionType.FRIENDS);
				Debug.Log(googleLBName + "  score: " + cur_sc.ToString());
				
				// A rank above zero is shown, so rank 4 gives "NO. 4"; anything else keeps the
				// prompt.
				if(cur_sc.rank > 0){
					RankPosition.text = "Your badges is NO. "+cur_sc.rank+" among your friends.";	
				}else{
					RankPosition.text = checkLB;
				}
				
			} else {
				// Failures pop up an AndroidMessage with the result's message.
				AndroidMessage.Create("Leader-Boards Loaded error: ", result.message);
			}
		}

		void OnPlayerScoreLoaded (ISN_PlayerScoreLoadedResult result)
		{

				GameCenterManager.OnPlayerScoreLoaded -= OnPlayerScoreLoaded;

				// This Game Center handler shows the rank only on success with a nonzero badge
				// total and a nonzero rank; otherwise it shows the prompt.
				if (result.IsSucceeded && SFM.GetTotalBadges() != 0) {

						GCScore score = result.loadedScore;

			Debug.Log ("Leader Board: " + score.leaderboardId + "\nScore: " + score.score.ToString () + "\nRank:" + score.rank.ToString ());

						if (score.rank != 0) {
								RankPosition.text = "Your badges is NO. " + score.rank + " among your friends.";
						} else {
								RankPosition.text = checkLB;
						}
				} else {
						RankPosition.text = checkLB;
				}
		}
		
		// Update is called once per frame
		void Update () {
		
		}
}
