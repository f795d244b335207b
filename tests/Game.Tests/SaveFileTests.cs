/*
 * Tests how SaveFileManager reads, creates, totals, resets and updates its text files. Each test
 * gets its own temporary folder. NewManager resets the engine world, points the data path at that
 * folder and adds a fresh manager, so each new manager reads whatever the previous one wrote. The
 * tests edit those files as plain text between managers, then check the totals, unlocks and limits
 * that the next manager reports. A manager built on an empty folder leaves the save file behind,
 * since the first test reads that file straight after the first call.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using LitJson;
using UnityEngine;
using Xunit;

public class SaveFileTests
{
	/// <summary>
	/// xUnit builds a new class instance for each test, so this field gives every test its own
	/// empty folder.
	/// </summary>
	readonly string dir = Directory.CreateTempSubdirectory().FullName;

	SaveFileManager NewManager()
	{
		// The reset comes before the data path is set and the component is added, so the new
		// manager works on this test's folder.
		Host.Reset();
		Host.PersistentDataPath = dir;
		return new GameObject("file_saving_manager").AddComponent<SaveFileManager>();
	}

	string SaveFile
	{
		get { return Path.Combine(dir, "escape_game_save.txt"); }
	}

	string DeadFile
	{
		get { return Path.Combine(dir, "dead_body_list.txt"); }
	}

	static Dictionary<string, string> Stage(SaveFileManager files, int index)
	{
		// GetLevelInfo returns untyped entries; each one is a dictionary from column name, such as
		// time_atk or time_to_atk_gold, to its text value.
		return (Dictionary<string, string>)files.GetLevelInfo()[index];
	}

	[Fact]
	public void FirstRunWritesTemplatesThenLaterRunsReadThem()
	{
		SaveFileManager first = NewManager();
		Assert.True(first.FirstPlay);
		Assert.Equal(0, first.GetTotalBadges());
		Assert.Equal(new[] { 1, 0, 0, 0, 0, 0 }, first.GetStageListRecord());

		// Raising the time badges from 0 to 3 makes the total exactly 3, and the second manager
		// now finds an existing file, so FirstPlay is false.
		File.WriteAllText(SaveFile, File.ReadAllText(SaveFile).Replace("True,0,", "True,3,"));
		SaveFileManager again = NewManager();
		Assert.False(again.FirstPlay);
		Assert.Equal(3, again.GetTotalBadges());
	}

	[Fact]
	public void TotalsAndUnlocksComeFromTheData()
	{
		NewManager();
		string[] lines = File.ReadAllText(SaveFile).Split('\n');
		// stage 1: both modes, 3 badges each, perfect twice, 2 mic pieces, 4 replays
		lines[0] = "True,3,True,True,3,True,12.5,30,60,9,10,15,20,2,4";
		// Stage 2 has two time badges, one mic piece and no replays.
		lines[1] = "True,2,False,False,0,False,40,30,60,0,10,15,20,1,0";
		// Stage 3 is locked but has two tap badges: 3+3+2+2 makes the 10 badges, and 2+1+0 makes
		// the 3 mic pieces.
		lines[2] = "False,0,False,False,2,False,0,30,60,12,10,15,20,0,0";
		File.WriteAllText(SaveFile, string.Join("\n", lines));
		// Stage 1's dead-body row becomes "0,0" followed by two bodies; GetTotalDies reports 2, so
		// the leading 0,0 is not counted as a body.
		File.WriteAllText(Path.Combine(dir, "dead_body_list.txt"), "0,0;1.5,-2;3,4\n" + File.ReadAllText(Path.Combine(dir, "dead_body_list.txt")).Substring(4));

		SaveFileManager files = NewManager();
		Assert.Equal(10, files.GetTotalBadges());
		Assert.Equal(2, files.GetTotalDies());
		Assert.Equal(1, files.GetTotalPerfect());
		Assert.Equal(3, files.GetTotalMicShreds());
		Assert.Equal(4, files.GetReplayTimes());
		// 4 matches the mode slots holding badges: stage 1 time and tap, stage 2 time and stage 3
		// tap.
		Assert.Equal(4, files.GetPassNum());
		Assert.Equal(1, files.GetCurrentStage());
		Assert.True(files.GetLevelPlayed(1));
		Assert.False(files.GetLevelPlayed(3));
		Assert.Equal(3, files.GetStageTimeModeBadge(1));
		Assert.Equal(2, files.GetStageTapModeBadge(3));
		// 10 badges reach the second prison's 1*10 but not the third's 2*10
		Assert.Equal(new[] { 1, 1, 0, 0, 0, 0 }, files.GetStageListRecord());
		// Index 10 is the eleventh stage, whose time mode the 10 badges unlock.
		Assert.Equal("True", Stage(NewManager(), 10)["time_atk"]);
	}

	[Fact]
	public void F1ResetsProgressKeepingLimitsAndF2DeletesTheFiles()
	{
		NewManager();
		// Every untouched line becomes unlocked, with badges and a time gold limit of 25, so the
		// reset can be seen both in the progress and in the limit that survives.
		File.WriteAllText(SaveFile, File.ReadAllText(SaveFile).Replace("False,0,False,False,0,False,0,30", "True,3,True,True,1,False,9,25"));
		File.WriteAllText(DeadFile, "0,0;1,2\n" + File.ReadAllText(DeadFile).Substring(4));
		SaveFileManager files = NewManager();
		Assert.Equal(240, files.GetTotalBadges());

		Host.PressKey(KeyCode.F1);
		Host.Step();
		Assert.Equal(0, files.GetTotalDies());
		// F1 clears progress on disk, so a newly read manager totals 0, while the edited 25 limit
		// below is kept.
		Assert.Equal(0, NewManager().GetTotalBadges());
		Assert.Equal("25", Stage(NewManager(), 0)["time_to_atk_gold"]);

		Host.PressKey(KeyCode.F2);
		Host.Step();
		Assert.False(File.Exists(SaveFile));
		// After F2 deletes the files, the next manager starts over as a first play.
		Assert.True(NewManager().FirstPlay);
	}

	[Fact]
	public void DeadBodiesKeepDotDecimalsInACommaLocale()
	{
		NewManager();
		File.WriteAllText(DeadFile, "0,0;1.5,-2\n" + File.ReadAllText(DeadFile).Substring(4));
		CultureInfo culture = CultureInfo.CurrentCulture;
		// German formatting uses a comma as the decimal mark, which would clash with the commas
		// that separate x from z in the dead-body file.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			SaveFileManager files = NewManager();
			files.ReWriteDeadFile(files.GetDeadBodyInfo());
			// The rewritten file still holds 1.5 with a dot, so writing does not follow the
			// current culture.
			Assert.StartsWith("0,0;1.5,-2\n", File.ReadAllText(DeadFile));
			Assert.Equal(1.5f, ((List<Vector3>)NewManager().GetDeadBodyInfo()[0])[1].x);
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void RemoteRowsChangeMedalLimitsAndSectionsKeepingMissingColumns()
	{
		SaveFileManager files = NewManager();
		// One row per stage. The empty rows give no columns, so those stages keep their stored
		// values.
		JsonData[] rows = new JsonData[60];
		for (int i = 0; i < rows.Length; i++)
		{
			rows[i] = JsonMapper.ToObject("{}");
		}
		// Row 0 changes four medal limits and the sections of title 0, but leaves out TapBronze.
		rows[0] = JsonMapper.ToObject("{\"TimeGold\": 21.5, \"TimeSilver\": 40, \"TapGold\": 7, \"TapSilver\": 9, \"Sections\": 12}");
		rows[1] = JsonMapper.ToObject("{\"TapBronze\": 33}");
		// The update is written to disk, because a new manager reads the changed values back.
		files.UpdateGameDataFromGoogle(rows);

		SaveFileManager again = NewManager();
		Dictionary<string, string> first = Stage(again, 0);
		Assert.Equal("21.5", first["time_to_atk_gold"]);
		Assert.Equal("40", first["time_to_atk_silver"]);
		Assert.Equal("7", first["tap_to_atk_gold"]);
		// TapBronze was missing from row 0, so stage 1 keeps its earlier 20.
		Assert.Equal("20", first["tap_to_atk_bronze"]);
		Assert.Equal("33", Stage(again, 1)["tap_to_atk_bronze"]);
		// Row 1 only sets TapBronze, so its time gold stays at the earlier 30.
		Assert.Equal("30", Stage(again, 1)["time_to_atk_gold"]);
		IList titles = again.GetTitleInfo();
		Assert.Equal("12", ((Dictionary<string, string>)titles[0])["sections"]);
		// Row 1 has no Sections value, so title 1 keeps its earlier 1.
		Assert.Equal("1", ((Dictionary<string, string>)titles[1])["sections"]);
	}
}
