// Stand-in for Stan's Assets Android Native GooglePlayManager: an in-memory achievements and leaderboard service; the real Google Play service is not rebuilt.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
	public static event Action<GooglePlayResult> ActionAchievementsLoaded = delegate { };
	public static event Action<GP_GamesResult> ActionAchievementUpdated = delegate { };
	public static event Action<GP_GamesResult> ActionScoreSubmited = delegate { };
	public static event Action<GooglePlayResult> ActionLeaderboardsLoaded = delegate { };

	// What the service holds; a host or test may add achievements (with their totalSteps) and boards beforehand.
	public List<GPAchievement> Achievements = new List<GPAchievement>();
	public List<GPLeaderBoard> LeaderBoards = new List<GPLeaderBoard>();

	public void loadAchievements()
	{
		Answer(() => ActionAchievementsLoaded(new GooglePlayResult()));
	}

	public GPAchievement GetAchievement(string achievementId)
	{
		return Achievements.Find(a => a.id == achievementId);
	}

	public void IncrementAchievement(string achievementName, int numsteps)
	{
		Change(achievementName, numsteps, false);
	}

	public void UnlockAchievement(string achievementName)
	{
		Change(achievementName, 0, true);
	}

	// An achievement unknown by name is created on first use with id = name and no step total (0).
	void Change(string achievementName, int steps, bool unlock)
	{
		GPAchievement a = Achievements.Find(x => x.name == achievementName);
		if (a == null)
		{
			a = new GPAchievement { id = achievementName, name = achievementName };
			Achievements.Add(a);
		}
		bool was = a.state == GPAchievementState.STATE_UNLOCKED;
		a.currentSteps += steps;
		if (a.totalSteps > 0 && (unlock || a.currentSteps >= a.totalSteps))
		{
			unlock = true;
			a.currentSteps = a.totalSteps;
		}
		if (unlock)
		{
			a.state = GPAchievementState.STATE_UNLOCKED;
		}
		GP_GamesResult r = new GP_GamesResult { achievementId = a.id, response = unlock && !was ? GP_GamesStatusCodes.STATUS_ACHIEVEMENT_UNLOCKED : GP_GamesStatusCodes.STATUS_OK };
		Answer(() => ActionAchievementUpdated(r));
	}

	// Keeps the player's best score; a board is created on its first score.
	public void submitScoreById(string leaderboardId, long score)
	{
		GP_GamesResult r = new GP_GamesResult();
		if (string.IsNullOrEmpty(leaderboardId))
		{
			r.response = GP_GamesStatusCodes.STATUS_INVALID_ID;
		}
		else
		{
			GPLeaderBoard lb = GetLeaderBoard(leaderboardId);
			if (lb == null)
			{
				lb = new GPLeaderBoard { id = leaderboardId };
				LeaderBoards.Add(lb);
			}
			if (lb.PlayerScore == null || score > lb.PlayerScore.Value)
			{
				lb.PlayerScore = score;
			}
		}
		Answer(() => ActionScoreSubmited(r));
	}

	public void loadLeaderBoards()
	{
		Answer(() => ActionLeaderboardsLoaded(new GooglePlayResult()));
	}

	// The service answers on a later frame, as over the network.
	void Answer(Action answer)
	{
		StartCoroutine(Later(answer));
	}

	IEnumerator Later(Action answer)
	{
		yield return null;
		answer();
	}

	public GPLeaderBoard GetLeaderBoard(string leaderboardId)
	{
		return LeaderBoards.Find(b => b.id == leaderboardId);
	}

	public void ShowLeaderBoardById(string leaderboardId)
	{
		Debug.Log("GooglePlayManager: no leaderboard screen here for " + leaderboardId);
	}
}
