// Stand-in for Stan's Assets IOS Native GameCenterManager and its result types: the events the scripts unsubscribe from; the game reports nothing to Game Center, so nothing raises them.
using System;
using UnityEngine;

public class GameCenterManager : MonoBehaviour
{
	public static Action<ISN_Result> OnScoreSubmitted;
	public static Action<ISN_PlayerScoreLoadedResult> OnPlayerScoreLoaded;
}

public class ISN_Result
{
	public bool IsSucceeded;
}

public class ISN_PlayerScoreLoadedResult : ISN_Result
{
	public GCScore loadedScore;
}

public class GCScore
{
	public string leaderboardId;
	public long score;
	public int rank;
}
