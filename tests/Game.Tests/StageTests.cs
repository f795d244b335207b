// The stage scene stage0-1 played through the example's commands: play, hints, walking, items, doors, prisoners, exit, and the rules behind them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StageTests
{
	// Stage 1's save line: unlocked flags, badges and perfect per mode, best time, time gold/silver, best taps, tap gold/silver/bronze, mic pieces, replays.
	const string Fresh = "True,0,False,False,0,False,0,30,60,0,10,15,20,0,0", Replayed = "True,0,False,False,0,False,0,30,60,0,10,15,20,0,3";
	/// <summary>
	/// The folder of the run that Load last built. Saved reads from it, and the static works
	/// because the assembly runs tests one at a time.
	/// </summary>
	static string dir;

	/// <summary>
	/// These are looked up again on every use, so after a scene load they find the new scene's
	/// objects.
	/// </summary>
	static GamePlayManager Gpm { get { return Play.Find<GamePlayManager>("GameManager"); } }
	static GameMechanism Gm { get { return Play.Find<GameMechanism>("GameManager"); } }
	static Transform Leader { get { return Gpm.MainCharacter; } }
	static Transform Prisoner { get { return GameObject.Find("prisoner").transform; } }

	// A fresh save folder whose stage lines are given (from the first), the title scene, the mode the selector would pass, then stage0-1.
	static void Stage(GameMode mode, params string[] stages)
	{
		Load("stage0-1", mode, stages);
	}

	static void Load(string scene, GameMode mode, params string[] stages)
	{
		// A new folder on each call, so no save, dead-body or hint file carries over from an
		// earlier run.
		dir = Directory.CreateTempSubdirectory().FullName;
		string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "escapeblueprintgamesave.txt"));
		// CopyTo overwrites only the first stages.Length template lines; the later stages keep
		// their template lines.
		stages.CopyTo(lines, 0);
		File.WriteAllLines(Path.Combine(dir, "escape_game_save.txt"), lines);
		Play.Start("opening", dir);
		// Instantiate names the copy with a (Clone) suffix, so it is renamed before its mode is
		// set.
		Transform info = UnityEngine.Object.Instantiate(Resources.Load("mode_info", typeof(Transform))) as Transform;
		info.name = "mode_info";
		info.GetComponent<ModeInfo>().GMode = mode;
		// The stage is loaded from the title scene after mode_info exists, so the stage can read
		// the mode.
		Play.Do("load " + scene);
	}

	// The stage author's win script, from the ready button to the cleared label.
	static readonly string[] WinScript = { "click ready_bt", "tap -6.5 0", "wait 1.5", "tap -6 4", "wait 3", "press key_item", "wait 2.2", "release key_item", "tap -6 4", "wait 2.5", "tap 0 0", "wait 3.5", "tap 8 0", "wait 6" };

	static void Win(int from = 0, int count = 99)
	{
		// Skip and Take pick a slice of the script: Win(0, 3) runs the ready click, the first tap
		// and its 1.5 s wait, and Win(3) runs everything after that.
		Play.Do(WinScript.Skip(from).Take(count).ToArray());
	}

	static string[] Saved(string file = "escape_game_save.txt")
	{
		return File.ReadAllLines(Path.Combine(dir, file));
	}

	static string Text(string name)
	{
		return Play.Find<UILabel>(name).text;
	}

	// The count or best shown on a widget's first child label.
	static string Num(string name)
	{
		// Reads the first child's label, such as "2" on fart_item or "0/20" on mic_lock.
		return GameObject.Find(name).transform.GetChild(0).GetComponent<UILabel>().text;
	}

	static bool Active(string name)
	{
		// GameObject.Find skips inactive objects, so a hidden label counts as absent.
		return GameObject.Find(name) != null;
	}

	static int BadgesShown()
	{
		return new[] { "badge_1", "badge_2", "badge_3" }.Count(Active);
	}

	static T[] Live<T>() where T : Component
	{
		// Returns every live component of the type, whatever its object is named.
		return UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
	}

	static GameObject[] Named(string name)
	{
		return Live<Transform>().Select(t => t.gameObject).Where(g => g.name == name).ToArray();
	}

	// Runs frames for up to the given seconds; true once a sound ring plays the clip.
	static bool Heard(string clip, float seconds)
	{
		// Steps frame by frame, Host.DeltaTime apart, and stops at the first frame where any sound
		// ring is playing the named clip.
		for (float t = 0; t < seconds; t += Host.DeltaTime)
		{
			Host.Step();
			if (Live<SoundReachOut>().Any(s => s.audio.clip != null && s.audio.clip.name == clip && s.audio.isPlaying))
			{
				return true;
			}
		}
		return false;
	}

	static void Near(float x, float z, Transform t, float within = 0.3f)
	{
		// Only x and z are compared, so height is ignored; the failure message shows where the
		// object really was.
		Assert.True(Mathf.Abs(t.position.x - x) < within && Mathf.Abs(t.position.z - z) < within, t.name + " at " + t.position);
	}

	[Fact]
	public void ReadyStartsPlayAndAWinGivesBadgesBestsUnlocksMicPiecesTrophiesAndNext()
	{
		Stage(GameMode.time_attack, Fresh);
		Assert.Equal(GameState.Initial, Gpm.CurrentGameState);
		Assert.Empty(Named("leader(Clone)"));
		Play.Do("click ready_bt", "wait 1");
		Assert.Equal(GameState.Playing, Gpm.CurrentGameState);
		Near(-8, 0, Leader);
		// Ready alone does not start the clock: after a second with no tap the time is still 0.
		Assert.Equal(0f, Gm.GetTimeLapsed());
		Play.Do("tap -6.5 0", "wait 1");
		// The clock runs from the first tap, so one second of waiting gives about 1 to 1.2 s.
		Assert.InRange(Gm.GetTimeLapsed(), 1f, 1.2f);
		Assert.Equal(Gm.GetFormattedTime(Gm.GetTimeLapsed()), Text("time_counter"));
		Assert.Equal(1, Gm.GetTapLapsed());
		Assert.Equal("noob_in_game", Play.Find<AudioSource>("BGManager").clip.name);

		Play.Do("wait 0.5");
		// Steps 0 to 2 of the script were done above (a wait of 1 plus 0.5 stands in for its wait
		// of 1.5), so the script resumes at the tap toward the cell.
		Win(3);
		Assert.Equal("victory", Play.Find<AudioSource>("BGManager").clip.name);
		float time = Gm.GetTimeLapsed();
		// The script has five taps, and the first one was made by hand above.
		Assert.Equal(5, Gm.GetTapLapsed());
		Assert.True(Active("cleared_label") && Active("next_bt") && Active("replay_bt") && Active("return_bt"));
		Assert.False(Active("failed_label"));
		Assert.Equal(3, BadgesShown());
		Assert.Equal("Time: " + Gm.GetFormattedTime(time), Text("record_label"));
		Assert.Equal(Gm.GetFormattedTime(time), Num("time_best"));
		// 3 badges, perfect, tap attack unlocked here and time attack on stage 2, best time, 20 mic pieces
		Assert.Equal("True,3,True,True,0,False," + time.ToString() + ",30,60,0,10,15,20,20,0", Saved()[0]);
		Assert.StartsWith("True,", Saved()[1]);
		// Title rows are indexed by the TrophyTitles value; "new" marks a title reached but not
		// yet seen.
		Assert.Equal("Fresh Breaker,1,1,new", Saved("title_record.txt")[(int)TrophyTitles.Fresh_Breaker]);

		Play.Do("click next_bt", "wait 3");
		// Next keeps the mode and moves to stage 2.
		Assert.Equal("stage0-2", Application.loadedLevelName);
		Assert.Equal(GameMode.time_attack, Gpm.GMode);
		Assert.Equal(2, Gpm.lvNum);
	}

	[Fact]
	public void LossesShowTheirLabelsAndRecordFallenAlliesAndReplayOrBackAddsAReplay()
	{
		Stage(GameMode.time_attack, Fresh);
		// keys out: the only key opens the guard's door, the cell stays locked
		Play.Do("click ready_bt", "tap -6.5 0", "wait 1.5", "tap 1.5 -1.5", "wait 3", "tap 1.6 -3", "wait 1.5", "press key_item", "wait 2.2");
		Assert.True(Active("key_out_label") && Active("replay_bt") && Active("return_bt"));
		Assert.False(Active("cleared_label") || Active("next_bt"));
		Assert.Equal(GameState.End, Gpm.CurrentGameState);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("failure", Play.Find<AudioSource>("BGManager").clip.name);
		Vector3 fell = Leader.position;
		// The dead-body line starts with one entry before any body, so a single loss gives two
		// entries, the second holding the leader's x and z.
		string[] bodies = Saved("dead_body_list.txt")[0].Split(';');
		Assert.Equal(2, bodies.Length);
		Assert.Equal(fell.x + "," + fell.z, bodies[1]);
		// The replay count stays 0 until the player chooses to replay or go back.
		Assert.EndsWith(",0", Saved()[0]);

		Play.Do("click replay_bt");
		// a replay shows an ad, and a watched ad holds the next one back
		Assert.True(Gpm.AdShowed && Play.Find<GHDataConnector>("GHDataConnector").AdTimeCount);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(GameState.Initial, Gpm.CurrentGameState);
		Assert.Equal(GameMode.time_attack, Gpm.GMode);
		// Replay adds one to the replay count at the end of the save line.
		Assert.EndsWith(",1", Saved()[0]);
		// The fallen ally comes back as a dead_body prop at the spot it was recorded, within 0.01.
		Near(fell.x, fell.z, Named("dead_body(Clone)").Single().transform, 0.01f);

		// no way out: the sliding door closes on the leader in the closed room
		Play.Do("click ready_bt", "tap 0.3 1.8", "wait 3.5", "press lever_icon", "wait 1.2", "tap 2 4.5", "wait 7");
		Assert.True(Active("no_way_out_label"));
		Assert.False(Active("key_out_label"));
		// The second loss adds a third entry to stage 1's dead-body line.
		Assert.Equal(3, Saved("dead_body_list.txt")[0].Split(';').Length);
		Play.Do("click return_bt", "wait 3");
		// Going back to the selector also counts as a replay, bringing the count to 2.
		Assert.EndsWith(",2", Saved()[0]);
		Assert.Equal("noob_selector", Application.loadedLevelName);
	}

	[Fact]
	public void MenuPausesZoomsResumesRestartsAndGoesBackToTheSelector()
	{
		// no mode_info: the stage plays in normal mode with both counters
		Play.Start("opening");
		// No folder was given, so Play.Start made a temporary one; Saved reads from it.
		dir = Host.PersistentDataPath;
		// The restart click while playing has no effect, because the restart button is disabled
		// during play (checked below).
		Play.Do("load stage0-1", "click ready_bt", "tap -3 0", "wait 0.5", "click restart_bt");
		Assert.Equal(GameState.Playing, Gpm.CurrentGameState);
		Assert.Equal(GameMode.normal, Gpm.GMode);
		Assert.True(Active("time_counter") && Active("tap_counter"));
		Camera cam = Camera.main;
		// 4.5 is the normal zoom; zoom_bt toggles between it and 6.
		Assert.Equal(4.5f, cam.orthographicSize);

		Play.Do("click pause_bt", "wait 1.2");
		Assert.Equal(GameState.Pause, Gpm.CurrentGameState);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("play_icon", Play.Find<UISprite>("pause_bt").spriteName);
		Vector3 stopped = Leader.position;
		float time = Gm.GetTimeLapsed();
		Play.Do("tap 5 0", "wait 1");
		Assert.Equal(stopped, Leader.position);
		// While paused, the tap neither moves the leader nor advances the clock or the tap count.
		Assert.Equal(time, Gm.GetTimeLapsed());
		Assert.Equal(1, Gm.GetTapLapsed());
		Play.Do("click zoom_bt", "wait 1");
		Assert.Equal(6f, cam.orthographicSize, 2);
		Play.Do("click zoom_bt", "wait 1");
		Assert.Equal(4.5f, cam.orthographicSize, 2);

		Play.Do("click pause_bt", "wait 1.2");
		Assert.Equal(GameState.Playing, Gpm.CurrentGameState);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("pause_icon", Play.Find<UISprite>("pause_bt").spriteName);
		Assert.False(Play.Find<UIButton>("restart_bt").isEnabled);
		Play.Do("tap 5 0", "wait 1");
		// After resuming, the same tap counts and the leader moves more than a unit in a second.
		Assert.True(Gm.GetTimeLapsed() > time + 1);
		Assert.True(Leader.position.x > stopped.x + 1);
		Assert.Equal(2, Gm.GetTapLapsed());

		Play.Do("click pause_bt", "wait 1.2", "click restart_bt");
		// A restart from the pause menu sets the time scale back to 1, returns to the ready state
		// and adds a replay.
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(GameState.Initial, Gpm.CurrentGameState);
		Assert.EndsWith(",1", Saved()[0]);
		Play.Do("click ready_bt", "click pause_bt", "wait 1.2", "click home_bt", "wait 3");
		Assert.Equal("noob_selector", Application.loadedLevelName);
		// Home from the pause menu adds a second replay.
		Assert.EndsWith(",2", Saved()[0]);
	}

	// A recorded run of stage0-1 (the scene reads GAME_RECORD_HINTS as it is built); returns the hint file's lines once won.
	static string[] RecordedWin()
	{
		// The variable is set only while the scene is built and is cleared in finally, so later
		// stages in the same process do not record.
		Environment.SetEnvironmentVariable("GAME_RECORD_HINTS", "1");
		try
		{
			Stage(GameMode.time_attack, Fresh);
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_RECORD_HINTS", null);
		}
		Assert.True(Gpm.RecordHints);
		Win(0, 3);
		// Nothing is written during play; the hint file fills only once the run is won.
		Assert.Equal("", File.ReadAllText(Path.Combine(dir, "hint_1.txt")));
		Win(3);
		return File.ReadAllLines(Path.Combine(dir, "hint_1.txt"));
	}

	struct Print
	{
		/// <summary>
		/// The stage time at which the footprint was first seen.
		/// </summary>
		public float Time;
		public string Name;
		public Vector3 Pos;
		public Quaternion Rot;
	}

	// The hint file keeps dot decimals on any device.
	static float F(string s)
	{
		// Invariant culture parses the dot decimals of the hint file even under a comma-decimal
		// culture.
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	// Ticks the hint box, readies and runs frame by frame until the last line is due; the hint footprints as they appeared, with the stage time.
	static List<Print> ShowHints(string[] lines)
	{
		Assert.True(Active("hint_box"));
		Play.Do("click hint_box", "click ready_bt");
		Assert.True(Gpm.ShowHints);
		HashSet<GameObject> seen = new HashSet<GameObject>();
		List<Print> prints = new List<Print>();
		// The second field of each line is its time, so the loop runs until one second after the
		// last footprint is due.
		for (float t = Host.DeltaTime; t < F(lines.Last().Split(';')[1]) + 1; t += Host.DeltaTime)
		{
			// HashSet.Add returns false for an object already recorded, so only footprints new
			// this frame are added, stamped with the time before this step.
			foreach (GameObject g in Named("hintLeftStep(Clone)").Concat(Named("hintRightStep(Clone)")).Where(seen.Add))
			{
				prints.Add(new Print { Time = t, Name = g.name, Pos = g.transform.position, Rot = g.transform.rotation });
			}
			Host.Step();
		}
		return prints;
	}

	// Each footprint matches its line (right;time;x,y,z;rotation) in order and appears no sooner than its time.
	static void Match(string[] lines, List<Print> prints)
	{
		// Extra or missing footprints fail here, before any single step is compared.
		Assert.Equal(lines.Length, prints.Count);
		for (int i = 0; i < lines.Length; i++)
		{
			string[] f = lines[i].Split(';');
			float[] p = f[2].Split(',').Select(F).ToArray(), r = f[3].Split(',').Select(F).ToArray();
			Assert.Equal(bool.Parse(f[0]) ? "hintRightStep(Clone)" : "hintLeftStep(Clone)", prints[i].Name);
			// A footprint may show up late but not more than 0.05 s early.
			Assert.True(prints[i].Time >= F(f[1]) - 0.05f, "step " + i + " early at " + prints[i].Time);
			Assert.True(Vector3.Distance(new Vector3(p[0], p[1], p[2]), prints[i].Pos) < 1e-3f, "step " + i + " at " + prints[i].Pos);
			// Lines give rotation as four quaternion components in x, y, z, w order; up to half a
			// degree of difference is accepted.
			Assert.True(Quaternion.Angle(new Quaternion(r[0], r[1], r[2], r[3]), prints[i].Rot) < 0.5f, "step " + i + " turned");
		}
	}

	[Fact]
	public void HintsRecordAWonRunAndShowTheShippedStepsInTimeOrder()
	{
		string[] recorded = RecordedWin();
		float[] times = recorded.Select(l => F(l.Split(';')[1])).ToArray();
		// A won run records many steps, in time order, and has both right (True) and left (False)
		// feet.
		Assert.True(recorded.Length > 20);
		Assert.Equal(times.OrderBy(t => t), times);
		Assert.Contains(recorded, l => l.StartsWith("True;"));
		Assert.Contains(recorded, l => l.StartsWith("False;"));

		string[] shipped = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "hint_1.txt"));
		// This uses the stage line with 3 replays, as every run here that shows the hint box does.
		Stage(GameMode.time_attack, Replayed);
		Match(shipped, ShowHints(shipped));
	}

	[Fact]
	public void HintFileReadsBackWhatARecordedRunWrote()
	{
		// recorded and read on a comma-decimal device
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		// stage0-2 is the same map; its hint asset is the recorded file
		string asset = Path.Combine(AppContext.BaseDirectory, "Resources", "hint_2.txt");
		try
		{
			string[] recorded = RecordedWin();
			// The right flag, the time, three position values and four rotation values make 9
			// fields; a comma decimal would split a number and add fields.
			Assert.All(recorded, l => Assert.Equal(9, l.Split(';', ',').Length));
			// The save line keeps 15 fields, so the best time is not written with a comma either.
			Assert.Equal(15, Saved()[0].Split(',').Length);
			// The copy overwrites the stage 2 hint asset, and finally deletes it, so later tests
			// never see it.
			File.Copy(Path.Combine(dir, "hint_1.txt"), asset, true);
			// Stage 2's save line is given the replays too.
			Load("stage0-2", GameMode.time_attack, Fresh, Replayed);
			Match(recorded, ShowHints(recorded));
		}
		finally
		{
			File.Delete(asset);
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void TapsWalkOrRunLeavingFootprintsAndStepSoundsAndStopBeforeALockedDoor()
	{
		Stage(GameMode.normal, Fresh);
		Play.Do("click ready_bt", "tap -6.5 0");
		// A single tap walks at 1.5.
		Assert.Equal(1.5f, Leader.GetComponent<NavMeshAgent>().speed);
		Assert.True(Heard("step", 0.5f));
		Play.Do("wait 1.2");
		Near(-6.5f, 0, Leader, 0.05f);
		Assert.NotEmpty(Named("footprint_left(Clone)"));
		Assert.NotEmpty(Named("footprint_right(Clone)"));

		// Tapping the same spot twice switches to running at 3.
		Play.Do("tap -6.5 1", "tap -6.5 1");
		Assert.Equal(3f, Leader.GetComponent<NavMeshAgent>().speed);
		Play.Do("wait 1", "tap -6 4");
		Assert.Equal(3f, Leader.GetComponent<NavMeshAgent>().speed);
		Play.Do("wait 3");
		// The tap inside the locked cell leaves the leader stopped between z 1.5 and 2.4, short of
		// the door; the two taps on one spot count separately, making 4 taps.
		Assert.InRange(Leader.position.z, 1.5f, 2.4f);
		Assert.Equal(4, Gm.GetTapLapsed());
	}

	[Fact]
	public void ItemsInReachArePickedUpCountedUsedCooledDownAndTwentyMicPiecesUnlockTheMic()
	{
		Stage(GameMode.normal, Fresh);
		Play.Do("click ready_bt", "wait 0.2");
		// The mic starts locked at 0 of 20 pieces, and the mic and fart buttons start disabled.
		Assert.Equal("0/20", Num("mic_lock"));
		Assert.False(Play.Find<UIButton>("mic_item").isEnabled || Play.Find<UIButton>("fart_item").isEnabled);
		Play.Do("tap -6.5 0", "wait 1.5");
		Assert.Equal("1", Num("key_item"));
		// The picked-up key leaves the GameItems group.
		Assert.Null(GameObject.Find("GameItems").transform.FindChild("key"));
		Play.Do("tap 0.5 0", "wait 3");
		foreach (string item in new[] { "fart_item", "throw_item" })
		{
			Assert.Equal("2", Num(item));
			Assert.True(Play.Find<UIButton>(item).isEnabled);
		}
		Assert.Equal(1, Play.Find<GameItemManager>("GameItems").GetGotItemNum(GameItems.screwdriver));
		// Picking up the pieces in reach of this spot unlocks the mic and turns on its listener.
		Assert.True(Play.Find<UIButton>("mic_item").isEnabled);
		Assert.False(Active("mic_lock"));
		Assert.True(Play.Find<MicSoundCircle>("MicController").UseMicListener);

		Play.Do("click fart_item", "wait 1");
		UISprite fart = Play.Find<UISprite>("fart_item");
		Assert.Equal("1", Num("fart_item"));
		Assert.False(Play.Find<UIButton>("fart_item").isEnabled);
		// After use the button is disabled and its fill climbs back: between 0.2 and 0.4 after 1
		// s, and full again by 4.2 s.
		Assert.InRange(fart.fillAmount, 0.2f, 0.4f);
		Play.Do("wait 3.2");
		Assert.True(fart.fillAmount >= 1);
		Assert.True(Play.Find<UIButton>("fart_item").isEnabled);

		// the 20 pieces saved for the stage are not there to pick up again
		Stage(GameMode.normal, Fresh.Substring(0, Fresh.Length - 3) + "20,0");
		Assert.Empty(Named("mic"));
	}

	[Fact]
	public void HoldingTheKeyByALockedDoorUnlocksItAndDoorsOpenOnEnterAndCloseOnExitWithNoise()
	{
		Stage(GameMode.normal, Fresh);
		Win(0, 5);
		OpenDoors door = GameObject.Find("cell_door").GetComponentInChildren<OpenDoors>();
		Transform hinge = GameObject.Find("cell_door").transform.FindChild("hinge");
		UISprite fill = Play.Find<Transform>("lock_icon").GetChild(0).GetComponent<UISprite>();
		Play.Do("press key_item", "wait 1");
		// Holding the key for 1 s fills about half the lock, so an unlock takes about 2 s.
		Assert.InRange(fill.fillAmount, 0.45f, 0.55f);
		Play.Do("release key_item");
		// Letting go resets the fill to 0, so the next hold starts over.
		Assert.Equal(0f, fill.fillAmount);
		Play.Do("press key_item", "wait 1.5");
		Assert.True(door.Locked);
		Play.Do("wait 0.6");
		// 1.5 s is not enough and 2.1 s is: the door unlocks, the lock icon goes and the one key
		// is used up.
		Assert.False(door.Locked);
		Assert.Empty(Named("lock_icon"));
		Assert.Equal(0, Play.Find<GameItemManager>("GameItems").GetGotItemNum(GameItems.key));
		Assert.Equal("0", Num("key_item"));
		Play.Do("wait 0.5");
		Assert.True(Quaternion.Angle(hinge.localRotation, Quaternion.identity) > 85);

		// back to the corridor: the leader leaves the door's zone and it swings shut with a noise; coming back opens it with one
		Play.Do("release key_item", "tap -6.5 0");
		Assert.True(Heard("close_door", 2.5f));
		Assert.True(Quaternion.Angle(hinge.localRotation, Quaternion.identity) < 5);
		Play.Do("tap -6.2 1.8");
		Assert.True(Heard("open_door", 1.5f));
		Play.Do("wait 0.5");
		Assert.True(Quaternion.Angle(hinge.localRotation, Quaternion.identity) > 85);
	}

	[Fact]
	public void AGuardsSmallLockIconGivesWayToTheLeadersBigOneWhichUnlocks()
	{
		Stage(GameMode.normal, Fresh);
		Win(0, 3);
		// The extra guard is placed beside the cell door, so the guard's lock icon and the
		// leader's can be seen competing.
		Play.Find<GameItemManager>("GameItems").Tutorial = true;
		GameObject guard = Scenes.Obj("guard_body", null, -6.6f, 0.2f, 3);
		guard.tag = "guards";
		Scenes.Box(guard, 0.6f, 1, 0.6f, false);
		guard.AddComponent<Rigidbody>();
		Play.Do("wait 0.1");
		Assert.True(Active("guard_lock_icon"));
		Play.Do("tap -6 4", "wait 1.5");
		// Once the leader reaches the door the guard's icon goes away; the key press then fills
		// the leader's icon, and nothing in the log reports an exception.
		Assert.False(Active("guard_lock_icon"));
		Play.Do("press key_item", "wait 0.3");
		Assert.InRange(Play.Find<Transform>("lock_icon").GetChild(1).GetComponent<UISprite>().fillAmount, 0.1f, 1);
		Assert.DoesNotContain("Exception", Play.Log.ToString());
	}

	[Fact]
	public void TheStoreDoorUnlocksOnAHeldKeyOnlyWhileItIsTheCurrentDoorAndBlocksAgainOnceShut()
	{
		Stage(GameMode.normal, Fresh);
		Win(0, 3);
		GameItemManager items = Play.Find<GameItemManager>("GameItems");
		OpenTheDoor door = Play.Find<OpenTheDoor>("store_door");
		Collider panel = door.DoorCollider.collider;
		// The hold happens while the leader walks off to the cell, so the store door stays locked
		// and the key is not used.
		Play.Do("click store_door", "hold Mouse1", "wait 0.5", "tap -6 4", "wait 1.5", "free Mouse1", "wait 1");
		Assert.True(door.Locked);
		Assert.Equal(1, items.GetGotItemNum(GameItems.key));
		// This adds a key, so the count goes to 2 before the held unlock.
		items.GetItemIn(GameItems.key, 1);
		Play.Do("click store_door", "hold Mouse1", "wait 2.2", "free Mouse1");
		Assert.False(door.Locked);
		// The panel's collider is off while the door is unlocked, and on again once the door has
		// shut 5 s later.
		Assert.False(panel.enabled);
		Play.Do("wait 5");
		Assert.False(door.Open);
		Assert.True(panel.enabled);
	}

	[Fact]
	public void PrisonersWaitInALockedCellFollowInLineWhenTouchedStopWhenLeftAndLoseAndRegainHp()
	{
		Stage(GameMode.normal, Fresh);
		// The prisoner starts in the locked cell, its HP bar hidden behind the jail icon.
		Near(-6, 4, Prisoner, 0.01f);
		Assert.True(GameObject.Find("cell_door").GetComponentInChildren<OpenDoors>().Locked);
		Transform hpUI = GameObject.Find("prison_B_hp").transform;
		Assert.Equal(1f, hpUI.FindChild("jail").GetComponent<UISprite>().alpha);
		Assert.Equal(0f, hpUI.FindChild("hp").GetComponent<UISprite>().fillAmount);
		// its animation follows AnimState there and back
		PrisonAnimStates anim = Prisoner.GetComponent<PrisonAnimStates>();
		// Setting running and then stand again must bring back the idle clip once play starts.
		anim.AnimState = PrisonAnimStates.States.running;
		Play.Do("wait 0.1");
		anim.AnimState = PrisonAnimStates.States.stand;
		Play.Do("click ready_bt", "wait 0.2");
		Assert.True(Prisoner.animation["idle"].enabled && !Prisoner.animation["sneaking"].enabled);
		Assert.Contains(GameObject.Find("cell_door").transform, Gpm.MainLockedDoorList.Cast<Transform>());

		// Script steps 1 to 9 walk to the cell, unlock it and touch the prisoner.
		Win(1, 9);
		FollowATarget follow = Prisoner.GetComponent<FollowATarget>();
		Assert.Equal(Leader, follow.pLeader);
		Assert.True(follow.OutOfJail);
		// The count covers the leader plus one prisoner.
		Assert.Equal(2, Gm.FellowCount());
		Assert.Equal(0f, hpUI.FindChild("jail").GetComponent<UISprite>().alpha);
		Assert.Equal(1f, hpUI.FindChild("hp").GetComponent<UISprite>().fillAmount);

		HPManager hp = Prisoner.GetComponent<HPManager>();
		hp.GetHurt(5);
		Assert.Equal(15, hp.HP);
		// The bar shows HP out of the maximum: 15 of 20 is 0.75. A hurt plays the hurt clip and a
		// heal the heal clip.
		Assert.Equal(0.75f, hpUI.FindChild("hp").GetComponent<UISprite>().fillAmount);
		Assert.True(Prisoner.audio.isPlaying && Prisoner.audio.clip.name == "hurt");
		hp.AidHp(3);
		Assert.Equal(18, hp.HP);
		Assert.Equal("heal", Prisoner.audio.clip.name);

		// the leader runs the long way to the exit: the prisoner keeps behind, then falls more than 2 away and stops
		Play.Do("tap 8 0", "wait 1.5");
		Assert.Equal(Leader, follow.pLeader);
		Assert.InRange(Vector3.Distance(Leader.position, Prisoner.position), 0.5f, 2f);
		Assert.True(Prisoner.position.x < Leader.position.x);
		Play.Do("wait 1.5");
		Vector3 left = Prisoner.position;
		// The prisoner drops out of line once it is left too far behind, and the fellow count
		// falls back to 1.
		Assert.Null(follow.pLeader);
		Assert.Equal(1, Gm.FellowCount());
		Play.Do("wait 1");
		// A prisoner left without a leader stays where it is.
		Assert.Equal(left, Prisoner.position);
	}

	[Fact]
	public void StandingInTheExitForTwoSecondsWinsOnlyWithEveryFellowAndNobodyHurting()
	{
		Stage(GameMode.normal, Fresh);
		Win(0, 10);
		Play.Do("tap 8 0", "wait 6");
		Near(8, 0, Leader);
		Assert.Equal(1, Gm.FellowCount());
		// Reaching the exit without every fellow neither starts the exit lock nor wins.
		Assert.False(Active("exit_lock") || Gm.GetWonStates());

		// back for the prisoner who was left, then out together
		Play.Do("tap " + Prisoner.position.x + " " + Prisoner.position.z, "wait 3.5");
		Assert.Equal(2, Gm.FellowCount());
		Play.Do("tap 8 0");
		EnterExit();
		Play.Do("wait 1.9");
		// The group has to stay in the exit for two seconds: the stage is not won at 1.9 s and is
		// won by 2.1 s.
		Assert.False(Gm.GetWonStates());
		Play.Do("wait 0.2");
		Assert.True(Gm.GetWonStates());
		Play.Do("wait 1");
		Assert.True(Active("cleared_label"));
	}

	// Runs until the leader (with the group) is in the exit and its lock icon fills; returns the fill.
	static UISprite EnterExit()
	{
		// At most 150 frames, so the test cannot loop forever if the lock icon never shows.
		for (int i = 0; i < 150 && !Active("exit_lock"); i++)
		{
			Host.Step();
		}
		return Play.Find<Transform>("exit_lock").GetChild(0).GetComponent<UISprite>();
	}

	// A scripted win on a stage 1 saved as given; returns the badges shown and the badges saved for the mode.
	static string Tier(GameMode mode, string line, bool hints = false)
	{
		Stage(mode, line);
		if (hints)
		{
			Play.Do("click hint_box");
		}
		Win();
		Assert.True(Active("cleared_label"));
		// Field 1 of the save line holds the time badges and field 4 the tap badges, so the result
		// reads as "shown,saved".
		return BadgesShown() + "," + Saved()[0].Split(',')[mode == GameMode.time_attack ? 1 : 4];
	}

	[Fact]
	public void TimeTiersNeedATimeBelowTheirLimitHintsCapAtOneAndSavedBadgesNeverDrop()
	{
		Assert.Equal("3,3", Tier(GameMode.time_attack, Fresh));
		// The scripted run takes the same time each time, so this time can be used as a limit for
		// the next runs.
		string time = Gm.GetTimeLapsed().ToString();
		// The gold limit equals the run's time, and the time must be below the limit, so 2 badges
		// are shown while the saved 3 stays.
		Assert.Equal("2,3", Tier(GameMode.time_attack, "True,3,False,False,0,False,0," + time + ",60,0,10,15,20,0,0"));
		// Ticking hints caps the win at 1 badge, so 1 is saved over the earlier 0.
		Assert.Equal("1,1", Tier(GameMode.time_attack, Replayed, true));
		// A gold limit of 1 and a silver limit equal to the time give 1 badge, and the saved 2
		// stays.
		Assert.Equal("1,2", Tier(GameMode.time_attack, "True,2,False,False,0,False,0,1," + time + ",0,10,15,20,0,0"));
	}

	[Fact]
	public void TapTiersIncludeTheirLimitsAndSavedBadgesNeverDrop()
	{
		// Gold at 5 taps and a win in 5 taps gives 3 badges, so a limit is reached when the count
		// equals it.
		Assert.Equal("3,3", Tier(GameMode.tap_attack, "True,0,False,True,0,False,0,30,60,0,5,15,20,0,0"));
		Assert.Equal("Tap: 5", Text("record_label"));
		Assert.Equal("5", Num("tap_best"));
		// Field 9 holds the best tap count.
		Assert.Equal("5", Saved()[0].Split(',')[9]);
		// Gold 4 and silver 5 give 2; below, bronze 5 gives 1 while the saved 2 stays.
		Assert.Equal("2,3", Tier(GameMode.tap_attack, "True,0,False,True,3,False,0,30,60,0,4,5,20,0,0"));
		Assert.Equal("1,2", Tier(GameMode.tap_attack, "True,0,False,True,2,False,0,30,60,0,3,4,5,0,0"));
	}

	[Fact]
	public void FormattedTimesShowHundredthsSecondsAndMinutesFromOneMinute()
	{
		Stage(GameMode.normal, Fresh);
		Assert.Equal("00:00", Gm.GetFormattedTime(0));
		Assert.Equal("09:05", Gm.GetFormattedTime(9.05f));
		Assert.Equal("15:50", Gm.GetFormattedTime(15.5f));
		// 1.237 s shows as 01:24, so the hundredths are rounded rather than cut off.
		Assert.Equal("01:24", Gm.GetFormattedTime(1.237f));
		// From one minute on a minutes field is put in front: 75.5 s is 1 minute, 15 seconds and
		// 50 hundredths.
		Assert.Equal("01:15:50", Gm.GetFormattedTime(75.5f));
		Assert.Equal("10:00:00", Gm.GetFormattedTime(600));
	}

	[Fact]
	public void EachUnlockUsesOneKeyAndAnEmptyKeyCountIsNotUsed()
	{
		Stage(GameMode.normal, Fresh);
		Win(0, 5);
		GameItemManager items = Play.Find<GameItemManager>("GameItems");
		UILabel count = Play.Find<Transform>("key_item").GetChild(0).GetComponent<UILabel>();
		items.GetItemIn(GameItems.key, 1);
		// The key picked up by the script plus the one added make 2.
		Assert.Equal("2", count.text);
		Play.Do("press key_item", "wait 2.2", "release key_item");
		Assert.False(GameObject.Find("cell_door").GetComponentInChildren<OpenDoors>().Locked);
		Assert.Equal(1, items.GetGotItemNum(GameItems.key));
		Assert.Equal("1", count.text);
		// One unlock uses one key. The button then cools down and is enabled again within 2 s, and
		// the stage keeps playing.
		Assert.False(Play.Find<UIButton>("key_item").isEnabled);
		Play.Do("wait 2");
		Assert.True(Play.Find<UIButton>("key_item").isEnabled);
		Assert.Equal(GameState.Playing, Gpm.CurrentGameState);

		Assert.True(items.UseItem(GameItems.key, 1));
		// UseItem returns false when no key is left, and the count does not go below 0.
		Assert.False(items.UseItem(GameItems.key, 1));
		Assert.Equal(0, items.GetGotItemNum(GameItems.key));
		Assert.Equal("0", count.text);
	}

	[Fact]
	public void AllyHpStaysBetweenZeroAndMaxAndZeroEndsTheStage()
	{
		Stage(GameMode.normal, Fresh);
		Win(0, 10);
		HPManager hp = Prisoner.GetComponent<HPManager>();
		hp.AidHp(5);
		// 18 plus 5 stops at the maximum of 20.
		Assert.Equal(20, hp.HP);
		hp.GetHurt(12);
		hp.AidHp(20);
		// 20 minus 12 is 8, and 8 plus 20 is held at 20.
		Assert.Equal(20, hp.HP);
		hp.GetHurt(25);
		// A hurt of 25 stops at 0, which empties the bar, ends the stage as failed and records the
		// prisoner as a dead body.
		Assert.Equal(0, hp.HP);
		Assert.Equal(0f, GameObject.Find("prison_B_hp").transform.FindChild("hp").GetComponent<UISprite>().fillAmount);
		Play.Do("wait 0.1");
		Assert.True(Active("failed_label"));
		Assert.Equal(GameState.End, Gpm.CurrentGameState);
		Assert.Equal(3, Saved("dead_body_list.txt")[0].Split(';').Length);
	}
}
