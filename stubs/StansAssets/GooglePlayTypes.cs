// Stand-in for Stan's Assets Android Native data and result types (achievement, leaderboard, score, results) held by the GooglePlayManager stand-in.
using System.Collections.Generic;

public class GooglePlayResult
{
	public GP_GamesStatusCodes response;

	public bool isSuccess
	{
		get { return response != GP_GamesStatusCodes.STATUS_INVALID_ID; }
	}

	public string message
	{
		get { return response.ToString(); }
	}
}

public class GP_GamesResult : GooglePlayResult
{
	public string achievementId;
}

public enum GP_GamesStatusCodes
{
	STATUS_OK,
	STATUS_ACHIEVEMENT_UNLOCKED,
	STATUS_INVALID_ID
}

public class GPAchievement
{
	public string id;
	public string name;
	public int currentSteps;
	public int totalSteps;
	public GPAchievementState state;
}

public enum GPAchievementState
{
	STATE_REVEALED,
	STATE_UNLOCKED
}

// One list of scores for every time span and collection: the player's best and other players' scores (set by the host).
public class GPLeaderBoard
{
	public string id;
	public long? PlayerScore;
	public List<long> OtherScores = new List<long>();

	public GPScore GetCurrentPlayerScore(GPBoardTimeSpan timeSpan, GPCollectionType collection)
	{
		if (PlayerScore == null)
		{
			return null;
		}
		long mine = PlayerScore.Value;
		return new GPScore { rank = 1 + OtherScores.FindAll(s => s > mine).Count };
	}
}

public class GPScore
{
	public int rank;
}

public enum GPBoardTimeSpan
{
	ALL_TIME
}

public enum GPCollectionType
{
	FRIENDS
}
