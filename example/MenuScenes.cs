// The menu scenes (title, prison selection, story, stage and mode selection, trophies) and the prefabs that menus and stage share.
using System;
using System.Collections;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Built once in RegisterMenus and handed to every LoadingFadeIn that MenuLoader creates.
	/// RegisterMenus must run before any menu or stage scene is built, or MenuLoader reads a null
	/// field.
	/// </summary>
	static GameObject loadingPanel;

	/// <summary>
	/// Builds the prefabs that menus and stage share, then registers each menu scene's builder
	/// under its scene name. The builders do not run here; they run when Host loads a scene by that
	/// name.
	/// </summary>
	static void RegisterMenus()
	{
		// One prefab carries both SaveFileManager and AchievementManager, so MenuSaves,
		// TrophyNotice and BuildTrophyList can each get either component from the same instance.
		GameObject saves = Host.NewPrefab("file_saving_manager");
		saves.AddComponent<SaveFileManager>();
		saves.AddComponent<AchievementManager>();
		Host.RegisterPrefab("file_saving_manager", saves);
		GameObject mode = Host.NewPrefab("mode_info");
		mode.AddComponent<ModeInfo>();
		Host.RegisterPrefab("mode_info", mode);
		GameObject stage = Host.NewPrefab("stage_info");
		stage.AddComponent<StageInfo>();
		Host.RegisterPrefab("stage_info", stage);
		// The loading panel is not registered by name; it is reachable only through the static
		// field.
		loadingPanel = Host.NewPrefab("loading_panel");
		// Fade leaves the background invisible, with an alpha tween from 0 to 1 that stays
		// disabled until another component enables it.
		Fade(Obj("black_bg", loadingPanel).AddComponent<UISprite>());
		Obj("logo_indicator", loadingPanel).AddComponent<UISprite>().fillAmount = 0;
		Fade(Label("caption", loadingPanel, "Loading..."));
		// These names are the keys that Host.LoadScene and the "load" command use.
		Host.RegisterScene("opening", BuildOpening);
		Host.RegisterScene("level_selection", BuildLevelSelection);
		Host.RegisterScene("noob_story", BuildNoobStory);
		Host.RegisterScene("noob_selector", BuildNoobSelector);
		Host.RegisterScene("trophy_list", BuildTrophyList);
	}

	// Title: camera, the walking character, the persistent connector and last selector, the start button.
	static void BuildOpening()
	{
		// The title camera sits 10 units above the origin.
		Obj("title_camera", null, 0, 10, 0).AddComponent<Camera>().gameObject.AddComponent<OpeningCamera>();
		GameObject walker = Obj("character");
		walker.AddComponent<NavMeshAgent>();
		walker.AddComponent<Animation>();
		walker.AddComponent<CreateFootPrints>();
		CharacterOpeningControl control = walker.AddComponent<CharacterOpeningControl>();
		control.RedSpot = Obj("red_spot", null, 4, 0, 2).transform;
		control.HighSpeed = 4;
		GHDataConnector connector = Obj("GHDataConnector").AddComponent<GHDataConnector>();
		// This is true only when GAME_PHONE is exactly "1". An unset variable or any other value
		// gives false.
		connector.AndroidPhone = Environment.GetEnvironmentVariable("GAME_PHONE") == "1";
		connector.ShowAd = true;
		connector.AndroidLBID = "CgkI_badges";
		connector.AndroidLBName = "Badges";
		// Both arrays get one entry per TrophyTitles name, in enum order, so index i of
		// AchievementNames and index i of AchievementIDs refer to the same title. For a title name
		// T, the name is "achievement_" followed by T in lower case.
		string[] titles = Enum.GetNames(typeof(TrophyTitles));
		connector.AchievementNames = new string[titles.Length];
		connector.AchievementIDs = new string[titles.Length];
		for (int i = 0; i < titles.Length; i++)
		{
			connector.AchievementNames[i] = "achievement_" + titles[i].ToLower();
			connector.AchievementIDs[i] = "CgkI_" + titles[i].ToLower();
			// An entry is added only when GooglePlayManager has none with that ID, so building the
			// opening scene again does not add the same achievement twice.
			if (GooglePlayManager.instance.GetAchievement(connector.AchievementIDs[i]) == null)
			{
				GooglePlayManager.instance.Achievements.Add(new GPAchievement { id = connector.AchievementIDs[i], name = connector.AchievementNames[i] });
			}
		}
		Obj("LastSelector").AddComponent<LastSelector>();
		LoadingFadeIn loader = MenuLoader();
		// One click does two things in order: it sends the walking character to the red spot at
		// (4, 0, 2), then starts loading the world map through the loader captured above.
		Button("start_bt", null, delegate { control.GoToTheSpot(); loader.GoToWorldMap(); });
	}

	// Prison selection: main LevelSelector with LevelNumDisplay and the six prison buttons, trophy notice, music, loading.
	static void BuildLevelSelection()
	{
		// The returned loader is not kept, but the call still creates the UI_Camera and
		// LoadingManager objects.
		MenuLoader();
		Obj("LastSelector").AddComponent<LastSelector>();
		MenuMusic();
		GameObject saves = MenuSaves();
		GameObject ui = Obj("UIManager");
		LevelSelector selector = ui.AddComponent<LevelSelector>();
		// The order here matches Prisons, so button i calls the method for Prisons[i]. Both lists
		// hold six entries, the same count the loop and SceneBts use.
		Action[] go = { selector.GoNoobPrison, selector.GoPrivatePrison, selector.GoCommonPrison, selector.GoChallengerPrison, selector.GoMysteryPrison, selector.GoHellPrison };
		selector.SceneBts = new Transform[6];
		for (int i = 0; i < 6; i++)
		{
			// For i = 0 this creates "noob_prison", with a "noob_badges" label under its "badget"
			// child and an "lv" label on the button itself.
			GameObject bt = Button(Prisons[i] + "_prison", ui, go[i]);
			Label(Prisons[i] + "_badges", Obj("badget", bt));
			Label("lv", bt);
			selector.SceneBts[i] = bt.transform;
		}
		LevelNumDisplay display = ui.AddComponent<LevelNumDisplay>();
		display.SFM = saves.GetComponent<SaveFileManager>();
		display.Badget = Obj("total_badge", ui).transform;
		Label("total_badge_num", display.Badget.gameObject);
		// The trophy notice is a faded, disabled button; clicking it does nothing until isEnabled
		// is set elsewhere.
		TrophyNotice(saves, ui);
		Button("trophy_bt", ui, selector.GoTrophyList);
		Button("title_bt", ui, selector.GoTitle);
		// One PanelController is shared: info_bt calls Active and info_close calls Deactive.
		PanelController panel = Obj("info_panel", ui).AddComponent<PanelController>();
		Button("info_close", panel.gameObject, panel.Deactive);
		Button("info_bt", ui, panel.Active);
	}

	// Noob prison story: typed passages, next and credit buttons.
	static void BuildNoobStory()
	{
		LoadingFadeIn loader = MenuLoader();
		StoryManager story = Obj("StoryManager").AddComponent<StoryManager>();
		string[] passages = { "Framed for a theft you never did, you wake up in a cell.", "The guards carry lamps and keys; the others want out too.", "Take them with you, and do not get caught." };
		// Each passage becomes a label named passage_1, passage_2 or passage_3 under the
		// StoryManager object, in the same order as Stories.
		story.Stories = new GameObject[passages.Length];
		for (int i = 0; i < passages.Length; i++)
		{
			story.Stories[i] = Label("passage_" + (i + 1), story.gameObject, passages[i]).gameObject;
			// Only the first passage starts typing by itself; the later passages have AutoStart
			// set to false.
			story.Stories[i].AddComponent<TypewriterEffect>().AutoStart = i == 0;
		}
		Obj("story_pic").AddComponent<UISprite>().gameObject.AddComponent<StoryPicSizeControl>();
		StoryUIManager ui = Obj("StoryUIManager").AddComponent<StoryUIManager>();
		// The story uses level base 0, the same value BuildNoobSelector gives its LevelSelector.
		ui.LevelBase = 0;
		ui.BgMusic = MenuMusic();
		ui.Loader = loader;
		Button("next_bt", ui.gameObject, ui.GoNext);
		Button("credit_bt", ui.gameObject, ui.GoCredit);
	}

	// Noob stage and mode selection: mode LevelSelector, ScrollSnap carousel, ModeSelectorCtrl.
	static void BuildNoobSelector()
	{
		MenuLoader();
		Obj("LastSelector").AddComponent<LastSelector>();
		MenuMusic();
		GameObject saves = MenuSaves();
		GameObject ui = Obj("UIManager");
		TrophyNotice(saves, ui);
		LevelSelector selector = ui.AddComponent<LevelSelector>();
		selector.MainLevelSelector = false;
		selector.LevelBase = 0;
		// records has two entries, as many as the two mode buttons that SceneBts holds below.
		selector.records = new int[2];
		GameObject time = Button("time_bt", ui, selector.GoStageTime);
		Obj("time_lock", time);
		GameObject tap = Button("tap_bt", ui, selector.GoStageTap);
		Obj("tap_lock", tap);
		// SceneBts is ordered time first, then tap.
		selector.SceneBts = new Transform[] { time.transform, tap.transform };
		Button("back_bt", ui, selector.GoMainLevelSelector);
		GameObject carousel = Obj("carousel", ui);
		ScrollSnap snap = Obj("drag_widget", carousel).AddComponent<ScrollSnap>();
		snap.mPanel = carousel.AddComponent<UIPanel>();
		snap.mTrans = carousel.transform;
		snap.levelNum = Label("level_num", ui);
		snap.BestTimeLabel = Label("best_time", ui).gameObject;
		snap.RadioContainer = Obj("radios", ui).transform;
		// This creates ten radio buttons, radio_1 to radio_10. Each delegate captures its own copy
		// of level. Without the copy, every delegate would share the loop variable and call
		// GoToLevel(11) after the loop ends.
		for (int i = 1; i <= 10; i++)
		{
			int level = i;
			Button("radio_" + i, snap.RadioContainer.gameObject, delegate { snap.GoToLevel(level); });
		}
		snap.Badge = Obj("badges", ui).transform;
		// Six badges are made. For i = 0 to 2 the names are time_badge_1 to time_badge_3, and for
		// i = 3 to 5 they are tap_badge_1 to tap_badge_3, through i % 3 + 1. For example, i = 4
		// gives tap_badge_2.
		for (int i = 0; i < 6; i++)
		{
			Fade(Obj((i < 3 ? "time_badge_" : "tap_badge_") + (i % 3 + 1), snap.Badge.gameObject).AddComponent<UISprite>());
		}
		selector.SSnap = snap;
		Button("next_level_bt", ui, snap.NextLevel);
		Button("last_level_bt", ui, snap.LastLevel);
		ModeSelectorCtrl modes = ui.AddComponent<ModeSelectorCtrl>();
		modes.TapBt = tap;
		modes.TapLabel = Label("tap_label", ui, "tap").gameObject;
		// ModeSelectorCtrl and ScrollSnap point at the same best-time label object.
		modes.BestTimeLabel = snap.BestTimeLabel;
		Obj("rim", ui).AddComponent<UISprite>().gameObject.AddComponent<RimSizeControl>();
	}

	// Trophies and leaderboard rank: RankingState, a button per title, the social button.
	static void BuildTrophyList()
	{
		LoadingFadeIn loader = MenuLoader();
		GameObject saves = MenuSaves();
		AchievementManager titles = saves.GetComponent<AchievementManager>();
		GameObject ui = Obj("UIManager");
		RankingState ranking = ui.AddComponent<RankingState>();
		ranking.SFM = saves.GetComponent<SaveFileManager>();
		ActivateObj rankPanel = Obj("rank_panel", ui).AddComponent<ActivateObj>();
		ranking.RankPosition = Label("rank_label", rankPanel.gameObject);
		Button("leaderboard_bt", rankPanel.gameObject, ranking.ShowLeaderboard);
		Button("rank_bt", ui, rankPanel.ActivateThisObj);
		// There is one button per TrophyTitles value, named after the value in lower case.
		foreach (TrophyTitles t in Enum.GetValues(typeof(TrophyTitles)))
		{
			TrophyTitles title = t;
			// A title's button revokes only a "new" mark; unreached or seen titles stay as they are.
			Button(t.ToString().ToLower(), ui, delegate
			{
				// GetTitleInfo is indexed by the title's integer value, and each entry is read as
				// a dictionary keyed by the name of TitleDataStruct.messaged.
				IDictionary info = (IDictionary)ranking.SFM.GetTitleInfo()[(int)title];
				if ((string)info[TitleDataStruct.messaged.ToString()] == "new")
				{
					titles.RevokeNewMessage(title);
				}
			});
		}
		Button("social_bt", ui, titles.CheckSocialMasterTitle);
		Button("back_bt", ui, loader.GoToWorldMap);
	}

	/// <summary>
	/// Creates a bare UI_Camera object and a LoadingManager whose LoadingFadeIn points at the
	/// shared loading panel. Every menu builder calls this first.
	/// </summary>
	static LoadingFadeIn MenuLoader()
	{
		Obj("UI_Camera");
		LoadingFadeIn loader = Obj("LoadingManager").AddComponent<LoadingFadeIn>();
		loader.LoadingPanel = loadingPanel.transform;
		return loader;
	}

	/// <summary>
	/// Every per-prison list follows this order: the prison buttons, GameModeLoop and InGameLoop.
	/// Index 0 is always noob and index 5 is always hell.
	/// </summary>
	static readonly string[] Prisons = { "noob", "private", "common", "challenger", "mystery", "hell" };

	static BGManager MenuMusic()
	{
		GameObject go = Obj("BGManager");
		go.AddComponent<AudioSource>();
		BGManager music = go.AddComponent<BGManager>();
		music.InCorePlay = false;
		music.LvSelector = Clip("level_selection_theme");
		// GameModeLoop[i] is Prisons[i] + "_theme"; for example, index 1 is "private_theme".
		music.GameModeLoop = new AudioClip[6];
		for (int i = 0; i < 6; i++)
		{
			music.GameModeLoop[i] = Clip(Prisons[i] + "_theme");
		}
		return music;
	}

	// In the stage: the start theme, the prison's theme while playing, then victory or failure once.
	static void StageMusic()
	{
		GameObject go = Obj("BGManager");
		go.AddComponent<AudioSource>();
		BGManager music = go.AddComponent<BGManager>();
		music.Init = Clip("init_theme");
		music.Victory = Clip("victory");
		music.Faliure = Clip("failure");
		// Index i gets the in-game loop for Prisons[i]; for example, index 5 is "hell_in_game".
		music.InGameLoop = new AudioClip[6];
		for (int i = 0; i < 6; i++)
		{
			music.InGameLoop[i] = Clip(Prisons[i] + "_in_game");
		}
	}

	/// <summary>
	/// Creates a named clip 60 seconds long. Sfx reuses this and shortens the length to 1.
	/// </summary>
	static AudioClip Clip(string name)
	{
		AudioClip clip = new AudioClip();
		clip.name = name;
		clip.length = 60;
		return clip;
	}

	/// <summary>
	/// Each call instantiates a new copy of the Resources prefab "file_saving_manager". The copy is
	/// renamed to the prefab's plain name, whatever Instantiate called it.
	/// </summary>
	static GameObject MenuSaves()
	{
		GameObject saves = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("file_saving_manager", typeof(GameObject)));
		saves.name = "file_saving_manager";
		return saves;
	}

	static void TrophyNotice(GameObject saves, GameObject ui)
	{
		// Clicking the notice calls GotMessaged on the AchievementManager of the given saves
		// object.
		GameObject notice = Button("trophy_container", ui, saves.GetComponent<AchievementManager>().GotMessaged);
		notice.GetComponent<UIButton>().isEnabled = false;
		Fade(notice.GetComponent<UISprite>());
	}

	/// <summary>
	/// Hides the widget (alpha 0) and attaches a disabled TweenAlpha from 0 to 1, so it appears
	/// only once that tween is enabled.
	/// </summary>
	static void Fade(UIWidget widget)
	{
		widget.alpha = 0;
		TweenAlpha tween = widget.gameObject.AddComponent<TweenAlpha>();
		tween.from = 0;
		tween.to = 1;
		tween.enabled = false;
	}

	/// <summary>
	/// Simulates a drag. It sends OnDragStart, walks up from the object to the first transform that
	/// has a UIPanel (the object itself included), and shifts that transform by dx along local x.
	/// It then steps a frame, sends OnDragEnd and steps again. If no ancestor has a UIPanel, only
	/// the messages are sent. For example, dragging drag_widget moves its parent "carousel", which
	/// holds the UIPanel.
	/// </summary>
	public static void Drag(string name, float dx)
	{
		GameObject go = Find(name);
		go.SendMessage("OnDragStart", SendMessageOptions.DontRequireReceiver);
		Transform panel = go.transform;
		while (panel != null && panel.GetComponent<UIPanel>() == null)
		{
			panel = panel.parent;
		}
		if (panel != null)
		{
			panel.localPosition += new Vector3(dx, 0, 0);
		}
		// A frame runs between the move and OnDragEnd, so components see the shifted panel before
		// the drag ends.
		Host.Step();
		go.SendMessage("OnDragEnd", SendMessageOptions.DontRequireReceiver);
		Host.Step();
	}
}
