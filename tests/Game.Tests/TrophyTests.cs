/*
 * Builds save and title files from the shipped templates and checks how the trophy titles,
 * achievements and leaderboard follow from them. Saves writes the files into a new folder before a
 * scene starts; CheckTitles then runs the title checks on the manager of a menu scene. Each title
 * row reads name, goal, progress and a state: False until reached, new once reached, True once
 * seen.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// Save data written as the game keeps it, before the scene starts.
public static class Saves
{
	// A save-file line: unlocked flags, badges per mode, best time, mic pieces, replays (default medal limits).
	public static string Line(bool time, int timePass, bool tap, int tapPass, float best = 0, int mic = 0, int replays = 0)
	{
		// The perfect flags are always False, and the medal limits are always the defaults: 30 and
		// 60 for time, and 10, 15 and 20 for taps. The best time is written with invariant
		// culture, so it keeps a dot decimal.
		return time + "," + timePass + ",False," + tap + "," + tapPass + ",False," + best.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",30,60,0,10,15,20," + mic + "," + replays;
	}

	// Writes the save and title files from the shipped templates after the edits; returns the folder.
	public static string Write(Action<string[]> stages, Action<string[]> titles = null)
	{
		string dir = Directory.CreateTempSubdirectory().FullName;
		Edit(dir, "escapeblueprintgamesave", "escape_game_save.txt", stages);
		Edit(dir, "titlerecords", "title_record.txt", titles);
		return dir;
	}

	static void Edit(string dir, string template, string file, Action<string[]> edit)
	{
		// The templates are copied to the test output folder under Resources.
		string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", template + ".txt"));
		if (edit != null)
		{
			// The edit changes the array in place, and the changed lines are what gets written.
			edit(lines);
		}
		File.WriteAllLines(Path.Combine(dir, file), lines);
	}

	public static string Title(string dir, TrophyTitles title)
	{
		return File.ReadAllLines(Path.Combine(dir, "title_record.txt"))[(int)title];
	}

	// Runs the trophy checks that a win runs, on the save manager of a menu scene.
	public static string CheckTitles(Action<string[]> stages, Action<string[]> titles = null)
	{
		string dir = Write(stages, titles);
		Play.Start("level_selection", dir);
		// The checks are run by hand, with no stage won in this run.
		Play.Find<AchievementManager>("file_saving_manager").CheckAllTitles();
		return dir;
	}
}

public class TrophyTests
{
	[Fact]
	public void WinComputesTitlesShowsNoticeOpensListAndSyncsAchievements()
	{
		// Stage 1 with 3 time badges and tap mode unlocked with no badges.
		string dir = Saves.Write(s => s[0] = Saves.Line(true, 3, true, 0));
		Play.Start("opening", dir);
		Play.Do("load stage0-1", "wait 0.5");
		AchievementManager titles = Play.Find<AchievementManager>("file_saving_manager");
		titles.CheckAllTitles();
		titles.CheckFirstLampTitle();
		Play.Do("wait 0.5");
		Assert.Equal("Fresh Breaker,1,1,new", Saves.Title(dir, TrophyTitles.Fresh_Breaker));
		Assert.Equal("Jail Breaker,10,1,False", Saves.Title(dir, TrophyTitles.Jail_Breaker));
		// Glory Fighter counts badges toward 180; 3 are saved here.
		Assert.Equal("Glory Fighter,180,3,False", Saves.Title(dir, TrophyTitles.Glory_Fighter));
		Assert.Equal("The First Lamp,1,1,new", Saves.Title(dir, TrophyTitles.The_First_Lamp));
		GooglePlayManager play = GooglePlayManager.instance;
		Assert.Equal(GPAchievementState.STATE_UNLOCKED, play.GetAchievement("CgkI_fresh_breaker").state);
		Assert.Equal(1, play.GetAchievement("CgkI_jail_breaker").currentSteps);
		Assert.Equal(3, play.GetAchievement("CgkI_the_one").currentSteps);
		// The leaderboard score is the total of 3 badges.
		Assert.Equal(3L, play.GetLeaderBoard("CgkI_badges").PlayerScore);

		Play.Do("load level_selection", "wait 1");
		Assert.True(Play.Find<UIButton>("trophy_container").isEnabled);
		Assert.True(Play.Find<UISprite>("trophy_container").alpha > 0.9f);
		Play.Do("click trophy_container", "wait 1.5");
		Assert.Equal("trophy_list", Application.loadedLevelName);
		Play.Do("click fresh_breaker", "click jail_breaker");
		// Clicking a reached title marks it seen. Jail Breaker is not reached, so the click leaves
		// it False.
		Assert.Equal("Fresh Breaker,1,1,True", Saves.Title(dir, TrophyTitles.Fresh_Breaker));
		Assert.Equal("Jail Breaker,10,1,False", Saves.Title(dir, TrophyTitles.Jail_Breaker));
		Play.Do("click social_bt", "click social_bt");
		// Each social_bt click counts once toward Social Master's goal of 5.
		Assert.Equal("Social Master,5,2,False", Saves.Title(dir, TrophyTitles.Social_Master));
	}

	[Fact]
	public void LeaderboardGetsTheBadgesAndTheRankShows()
	{
		string dir = Saves.Write(s => { s[0] = Saves.Line(true, 3, true, 3); s[1] = Saves.Line(true, 3, true, 1); });
		Play.Start("opening", dir);
		// The friends' scores 50, 20 and 1 put the player's 10 in third place.
		GooglePlayManager.instance.LeaderBoards.Add(new GPLeaderBoard { id = "CgkI_badges", OtherScores = { 50, 20, 1 } });
		Play.Do("load trophy_list");
		UILabel rank = Play.Find<RankingState>("UIManager").RankPosition;
		// This placeholder shows until the score has been sent and ranked.
		Assert.Equal("Check your progress in Leaderboards -->", rank.text);
		Play.Do("wait 0.2");
		// 3+3 plus 3+1 badges make the 10 that is sent.
		Assert.Equal(10L, GooglePlayManager.instance.GetLeaderBoard("CgkI_badges").PlayerScore);
		Assert.Equal("Your badges is NO. 3 among your friends.", rank.text);
	}

	[Fact]
	public void PrisonTitlesCountTheirTenStagesAndThreeStageTitlesTheirStages()
	{
		string dir = Saves.CheckTitles(s =>
		{
			for (int i = 10; i < 20; i++)
			{
				s[i] = Saves.Line(true, 1, false, 0);
			}
			s[20] = Saves.Line(true, 2, false, 0);
			s[28] = Saves.Line(true, 1, true, 2); // stage 29: Cheese Lover by any time badge
			s[35] = Saves.Line(true, 1, true, 3); // stage 36: Crafty Fox by a tap badge of 3
			s[43] = Saves.Line(true, 2, true, 2); // stage 44: no badge of 3
		});
		// Stages 1 to 10 are untouched, so Jail Breaker has 0.
		Assert.Equal("Jail Breaker,10,0,False", Saves.Title(dir, TrophyTitles.Jail_Breaker));
		// The ten lines for stages 11 to 20 each have a time badge, which reaches Lamp Master's
		// goal of 10.
		Assert.Equal("Lamp Master,10,10,new", Saves.Title(dir, TrophyTitles.Lamp_Master));
		Assert.Equal("Time Handler,10,2,False", Saves.Title(dir, TrophyTitles.Time_Handler));
		Assert.Equal("Trick Master,10,1,False", Saves.Title(dir, TrophyTitles.Trick_Master));
		Assert.Equal("Cheese Lover,3,1,False", Saves.Title(dir, TrophyTitles.Cheese_Lover));
		Assert.Equal("Crafty Fox,3,1,False", Saves.Title(dir, TrophyTitles.Crafty_Fox));
		Assert.Equal("Rock Star,3,1,False", Saves.Title(dir, TrophyTitles.Rock_Star));
	}

	[Fact]
	public void CappedTitlesStopAtTheirSectionsAndGloryFighterTakes180()
	{
		string dir = Saves.CheckTitles(s =>
		{
			for (int i = 0; i < 30; i++)
			{
				// Thirty stages, each with 3 badges per mode and 5 replays.
				s[i] = Saves.Line(true, 3, true, 3, 0, 0, 5);
			}
		});
		Assert.Equal("Effortless,5,5,new", Saves.Title(dir, TrophyTitles.Effortless));
		// Progress stops at the goal: 150 replays show as 100, and Effortless stops at 5.
		Assert.Equal("Patient Warrior,100,100,new", Saves.Title(dir, TrophyTitles.Patient_Warrior));
		// 30 stages times 6 badges reach Glory Fighter's 180, while The One needs 360.
		Assert.Equal("Glory Fighter,180,180,new", Saves.Title(dir, TrophyTitles.Glory_Fighter));
		Assert.Equal("The One,360,180,False", Saves.Title(dir, TrophyTitles.The_One));
		// a seen title stays seen on the next check
		AchievementManager titles = Play.Find<AchievementManager>("file_saving_manager");
		// This marks the title seen; the next check keeps it True rather than setting it back to
		// new.
		titles.RevokeNewMessage(TrophyTitles.Glory_Fighter);
		titles.CheckAllTitles();
		Assert.Equal("Glory Fighter,180,180,True", Saves.Title(dir, TrophyTitles.Glory_Fighter));
	}

	[Fact]
	public void DaimakuCountsEveryOtherTitleReachedOrShown()
	{
		string dir = Saves.CheckTitles(s => s[0] = Saves.Line(true, 1, false, 0), t =>
		{
			for (int i = 1; i < 28; i++)
			{
				// This marks titles 1 to 27 as shown.
				t[i] = t[i].Replace(",False", ",True");
			}
		});
		Assert.Equal("Fresh Breaker,1,1,new", Saves.Title(dir, TrophyTitles.Fresh_Breaker));
		// The 27 shown titles plus Fresh Breaker, reached by stage 1's badge, make 28.
		Assert.Equal("Daimaku,28,28,new", Saves.Title(dir, TrophyTitles.Daimaku));
	}
}
