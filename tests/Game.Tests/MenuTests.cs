/*
 * Menu tests, each starting a scene, some with a save folder from Saves.Write, and checking what
 * the opening, selection, story and trophy scenes show, upload and load next. Connector finds the
 * GHDataConnector, whose AndroidPhone and DataSent flags the tests set to change the selector's
 * layout and to hold a scene change back; tests that need it start from opening. Shown tests only
 * whether GameObject.Find finds the name, which it does only for an active object.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	static GHDataConnector Connector
	{
		get { return Play.Find<GHDataConnector>("GHDataConnector"); }
	}

	static bool Shown(string name)
	{
		return GameObject.Find(name) != null;
	}

	[Fact]
	public void LoadingUploadsTheSaveDataThenTheNextSceneLoads()
	{
		string dir = Saves.Write(s => s[0] = Saves.Line(true, 3, true, 1, 12.5f, 2, 4));
		// The dead-body file has 60 lines, the first with two points and 59 more of "0,0", and the
		// upload stores them as DEAD_1 to DEAD_60.
		File.WriteAllText(Path.Combine(dir, "dead_body_list.txt"), "0,0;1.5,-2\n" + string.Concat(Enumerable.Repeat("0,0\n", 59)));
		Play.Start("opening", dir);
		Play.Do("click start_bt", "wait 1.5", "click noob_prison");
		var cloud = iCloudManager.instance.Stored;
		Assert.Equal(Saves.Line(true, 3, true, 1, 12.5f, 2, 4), cloud["LV_1"]);
		Assert.Equal("0,0;1.5,-2", cloud["DEAD_1"]);
		Assert.Equal("0,0", cloud["DEAD_60"]);
		Assert.Equal("Daimaku,28,0,False", cloud["Daimaku"]);
		// The total of 60 + 60 + 29 = 149 keys means any extra or missing key fails.
		Assert.Equal(60 + 60 + 29, cloud.Count);
		// an upload still in progress holds the next scene back
		Connector.DataSent = false;
		// With DataSent false, 1.2 s is not enough to leave level_selection; once it is true,
		// noob_story loads within 0.1 s.
		Play.Do("wait 1.2");
		Assert.Equal("level_selection", Application.loadedLevelName);
		Connector.DataSent = true;
		Play.Do("wait 0.1");
		Assert.Equal("noob_story", Application.loadedLevelName);
	}

	[Fact]
	public void PrisonsUnlockByBadgesShowCountsAndLoadTheirScenes()
	{
		string dir = Saves.Write(s =>
		{
			s[0] = Saves.Line(true, 3, true, 3);
			s[1] = Saves.Line(true, 3, true, 3);
			s[2] = Saves.Line(true, 3, true, 3);
			s[3] = Saves.Line(true, 2, false, 0);
		});
		Play.Start("level_selection", dir);
		Assert.True(Play.Find<UIButton>("common_prison").isEnabled);
		Assert.False(Play.Find<UIButton>("challenger_prison").isEnabled);
		Assert.Equal("challenger_prison_bw", Play.Find<UISprite>("challenger_prison").spriteName);
		Assert.Equal("20/40", Play.Find<UILabel>("challenger_badges").text);
		Assert.False(Shown("common_badges"));
		// The noob prison's lv label reads 3/10.
		Assert.Equal("3/10", GameObject.Find("noob_prison").transform.FindChild("lv").GetComponent<UILabel>().text);
		Assert.Equal("20/180", Play.Find<UILabel>("total_badge_num").text);
		// common_prison is enabled, but its click only logs that common_story could not be loaded.
		Play.Do("click common_prison", "wait 1.2");
		Assert.Contains("Level 'common_story' (-1) couldn't be loaded", Play.Log.ToString());
		Play.Do("click noob_prison", "wait 1.2");
		Assert.Equal("noob_story", Application.loadedLevelName);
	}

	[Fact]
	public void CarouselShowsEachStageAndAModeLoadsItsStage()
	{
		string dir = Saves.Write(s =>
		{
			s[0] = Saves.Line(true, 2, true, 1, 75.456f);
			s[1] = Saves.Line(true, 0, false, 0, 9.5f);
			s[9] = Saves.Line(false, 0, false, 0, 5);
		});
		Play.Start("opening", dir);
		Connector.AndroidPhone = true;
		Play.Do("load noob_selector");
		UIButton tap = Play.Find<LevelSelector>("UIManager").SceneBts[1].GetComponent<UIButton>();
		Assert.Equal("1/10", Play.Find<UILabel>("level_num").text);
		// 75.456 s shows as 01:15:46, that is 1 minute, 15 seconds and 46 hundredths; 9.5 s below
		// shows as 09:50, with no minutes field.
		Assert.Equal("01:15:46", Play.Find<UILabel>("best_time").text);
		Assert.True(Shown("time_badge_2") && Shown("tap_badge_1"));
		Assert.False(Shown("time_badge_3") || Shown("tap_badge_2"));
		Assert.True(tap.isEnabled);

		Play.Do("click next_level_bt", "wait 1");
		Assert.Equal("2/10", Play.Find<UILabel>("level_num").text);
		Assert.Equal("09:50", Play.Find<UILabel>("best_time").text);
		Assert.False(Shown("time_badge_1"));
		Assert.False(tap.isEnabled);
		// One step to stage 2 slides the carousel to x -650.
		Assert.Equal(-650, GameObject.Find("carousel").transform.localPosition.x, 1);
		// Two presses from stage 2 go to stage 1 and then wrap to stage 10.
		Play.Do("click last_level_bt", "click last_level_bt");
		Assert.Equal("10/10", Play.Find<UILabel>("level_num").text);
		Assert.False(Play.Find<UIButton>("time_bt").isEnabled);
		Assert.Equal("00:00", Play.Find<UILabel>("best_time").text);
		Assert.Equal("radial_checked", Play.Find<UISprite>("radio_10").spriteName);
		// radio_3 jumps to stage 3; a drag of -300 moves on to stage 4, and a drag of 300 goes
		// back to stage 3.
		Play.Do("click radio_3", "wait 1", "drag drag_widget -300");
		Assert.Equal("4/10", Play.Find<UILabel>("level_num").text);
		Play.Do("wait 1", "drag drag_widget 300");
		Assert.Equal("3/10", Play.Find<UILabel>("level_num").text);

		// time_bt on stage 1 loads stage0-1 and records time attack on mode_info.
		Play.Do("click radio_1", "click time_bt", "wait 1.2");
		Assert.Equal("stage0-1", Application.loadedLevelName);
		Assert.Equal(GameMode.time_attack, Play.Find<ModeInfo>("mode_info").GMode);
	}

	[Fact]
	public void StoryTypesPassagesInTurnAndItsButtonsLoadOn()
	{
		Play.Start("noob_story");
		UILabel first = Play.Find<UILabel>("passage_1"), second = Play.Find<UILabel>("passage_2");
		Play.Do("wait 1");
		// Passages type in over time: after 1 s the first has 10 to 30 characters and the second
		// none; by 3.5 s the first is complete and the second has begun.
		Assert.InRange(first.text.Length, 10, 30);
		Assert.Equal("", second.text);
		Play.Do("wait 2.5");
		Assert.Equal("Framed for a theft you never did, you wake up in a cell.", first.text);
		Assert.StartsWith("The guards", second.text);
		Play.Do("click credit_bt", "wait 1.2");
		// The credit button only logs that credit_scene could not be loaded, while next_bt goes on
		// to noob_selector.
		Assert.Contains("Level 'credit_scene' (-1) couldn't be loaded", Play.Log.ToString());
		Play.Do("click next_bt", "wait 1.2");
		Assert.Equal("noob_selector", Application.loadedLevelName);
	}

	[Fact]
	public void MenusPlayTheSelectorAndPrisonThemes()
	{
		Play.Start("level_selection");
		AudioSource music = Play.Find<AudioSource>("BGManager");
		Assert.Equal("level_selection_theme", music.clip.name);
		Assert.True(music.isPlaying && music.loop);
		// noob_story and noob_selector both play noob_theme, and BGManager is found again after
		// each load.
		Play.Do("load noob_story");
		Assert.Equal("noob_theme", Play.Find<AudioSource>("BGManager").clip.name);
		Play.Do("load noob_selector");
		Assert.Equal("noob_theme", Play.Find<AudioSource>("BGManager").clip.name);
		Assert.True(Play.Find<AudioSource>("BGManager").isPlaying);
	}

	[Fact]
	public void OverlayAndProgressShowWhileLoadingAndTheSelectorIsRemembered()
	{
		Play.Start("level_selection");
		Play.Do("click trophy_bt", "wait 0.5");
		// Half a second after the click the overlay and caption are part-way faded in; at 1 s
		// level_selection is still loaded with progress shown, and by 1.2 s trophy_list is loaded
		// and LastSelector remembers level_selection.
		Assert.InRange(Play.Find<UISprite>("black_bg").alpha, 0.3f, 0.7f);
		Assert.InRange(Play.Find<UILabel>("caption").alpha, 0.3f, 0.7f);
		Play.Do("wait 0.5");
		Assert.Equal("level_selection", Application.loadedLevelName);
		Assert.True(Play.Find<UISprite>("logo_indicator").fillAmount > 0);
		Play.Do("wait 0.2");
		Assert.Equal("trophy_list", Application.loadedLevelName);
		Assert.Equal("level_selection", Play.Find<LastSelector>("LastSelector").LastLevelName);
	}

	[Fact]
	public void PanelsShowAndHideAndStoryPictureStretches()
	{
		Play.Start("level_selection");
		// The info panel hides on info_close and shows again on info_bt; in trophy_list the rank
		// panel starts hidden and shows on rank_bt.
		Play.Do("click info_close");
		Assert.False(Shown("info_panel"));
		Play.Do("click info_bt");
		Assert.True(Shown("info_panel"));
		Play.Do("load trophy_list");
		Assert.False(Shown("rank_panel"));
		Play.Do("click rank_bt");
		Assert.True(Shown("rank_panel"));
		Play.Do("load noob_story");
		// The story picture's top anchor has a relative value of 1.
		Assert.Equal(1, Play.Find<UISprite>("story_pic").topAnchor.relative);
	}

	[Fact]
	public void PhonesHideTheTapModeAndEnlargeTheRim()
	{
		Play.Start("noob_selector");
		// Started straight on noob_selector, best_time is hidden, tap_bt shows and the rim is 100
		// wide; with AndroidPhone set on the opening scene's connector, best_time shows, tap_bt is
		// hidden, tap_label reads best and the rim is 150 high.
		Assert.False(Shown("best_time"));
		Assert.True(Shown("tap_bt"));
		Assert.Equal(100, Play.Find<UISprite>("rim").width);
		Play.Start("opening");
		Connector.AndroidPhone = true;
		Play.Do("load noob_selector");
		Assert.True(Shown("best_time"));
		Assert.False(Shown("tap_bt"));
		Assert.Equal("best", Play.Find<UILabel>("tap_label").text);
		Assert.Equal(150, Play.Find<UISprite>("rim").height);
	}
}
