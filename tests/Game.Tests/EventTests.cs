// Stage events on stage0-1: levers, lamps, sliding door, siren, water gate, throwing, fart, mic, guards, camera, screen effects, small UI parts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Each test starts a scene through Play, drives it with Play.Do commands or direct Host frames,
/// then reads scene objects by name; the static helpers keep no state, so a test depends only on
/// the scene it starts.
/// </summary>
public class EventTests
{
	static GamePlayManager Game
	{
		get { return Play.Find<GamePlayManager>("GameManager"); }
	}

	static Transform Leader
	{
		get { return Game.MainCharacter; }
	}

	static Transform Guard
	{
		get { return GameObject.Find("guard").transform; }
	}

	static string Face
	{
		get { return Play.Find<UISprite>("face_icon").spriteName; }
	}

	static T[] All<T>() where T : Component
	{
		return Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
	}

	static int Count(string name)
	{
		return All<Transform>().Count(t => t.name == name);
	}

	// Sound rings alive now that play the named clip ("" for none).
	static SoundReachOut[] Rings(string clip)
	{
		// A missing clip maps to the empty string, so Rings("") finds the rings with no clip, such
		// as the voice circle in the mic test.
		return All<SoundReachOut>().Where(r => (r.audio.clip == null ? "" : r.audio.clip.name) == clip).ToArray();
	}

	/// <summary>
	/// Only X and Z count, so a character standing 0.2 above the floor measures 0 from a floor
	/// point; for example (1, 0.2, 1) to (4, 0, 5) gives 5.
	/// </summary>
	static float Flat(Vector3 a, Vector3 b)
	{
		return Vector3.Distance(new Vector3(a.x, 0, a.z), new Vector3(b.x, 0, b.z));
	}

	static Vector3 Point(string xz)
	{
		string[] p = xz.Split(' ');
		// The invariant culture keeps "-1.5" reading as minus one and a half where the decimal
		// mark is a comma; a string without a space throws on p[1].
		return new Vector3(float.Parse(p[0], CultureInfo.InvariantCulture), 0, float.Parse(p[1], CultureInfo.InvariantCulture));
	}

	// Runs frames for at most the given seconds until the condition holds; tells whether it did.
	static bool Until(float seconds, Func<bool> done)
	{
		// The condition is checked before each frame, so one that already holds returns true
		// without stepping; with a DeltaTime of 0.02, Until(1, …) steps about 50 frames before
		// giving up.
		for (float t = 0; !done(); t += Host.DeltaTime)
		{
			if (t >= seconds)
			{
				return false;
			}
			Host.Step();
		}
		return true;
	}

	// The material an image effect blits with.
	static Material Effect<T>() where T : ImageEffectBase
	{
		// Reads the non-public material property by reflection from the main camera's component of
		// type T; it throws if the camera lacks that component.
		return (Material)typeof(ImageEffectBase).GetProperty("material", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Camera.main.GetComponent<T>());
	}

	// A value the game set on a material (the renderer stand-in keeps them by name).
	static object Value(Material m, string name)
	{
		// Reads the private values field by reflection; a name never set gives null, and callers
		// compare the boxed result, so 0.3f must match exactly.
		var values = (Dictionary<string, object>)typeof(Material).GetField("values", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m);
		object v;
		return values.TryGetValue(name, out v) ? v : null;
	}

	// Starts stage 1 from the title (so the persistent connector exists) and spawns the leader.
	static void Stage()
	{
		Play.Start("opening");
		Play.Do("load stage0-1", "click ready_bt", "wait 0.5");
	}

	// Taps the floor at "X Z", runs frames until the leader stands there and lets the camera settle.
	static void Walk(string xz)
	{
		Play.Do("tap " + xz);
		// Ten seconds bounds the walk, and within 0.05 on the floor counts as arrived; the failure
		// message shows where the leader stopped instead.
		Assert.True(Until(10, () => Flat(Leader.position, Point(xz)) < 0.05f), "leader stopped at " + Leader.position);
		Play.Do("wait 0.2");
	}

	// Walks to a lever and holds its icon for 1.2 s (the icon of a door or siren lever goes away once pulled).
	static void PullLever(string xz)
	{
		Walk(xz);
		// A 1.2 s hold leaves margin over the one second a pull needs, as the next test shows; the
		// icon stays pressed, so callers that toggle again release it themselves.
		Play.Do("press lever_icon", "wait 1.2");
	}

	[Fact]
	public void LeversToggleTheLampTheSlidingDoorAndTheSiren()
	{
		// The three levers are pulled in turn: the lamp lever toggles the lamp on and, after a
		// second full hold, off; the door lever starts the slide and its countdown; the siren
		// lever alerts the guard, which must be past x 0.5 a second later.
		Stage();
		LampFSM lamp = Play.Find<LampFSM>("lamp");
		PullLever("-2 2");
		// Released before the checks so the next press begins a fresh hold.
		Play.Do("release lever_icon");
		Assert.Equal(LampState.on, lamp.currentState);
		Assert.True(lamp.CircularLight.activeSelf);
		Assert.Equal("lamp_on", lamp.renderer.material.shader.name);
		Assert.True(Play.Find<LineRenderer>("lamp_lever").enabled);
		Play.Do("press lever_icon", "wait 1.2", "release lever_icon");
		Assert.Equal(LampState.off, lamp.currentState);
		Assert.False(lamp.CircularLight.activeSelf);

		LeverDoorFSM door = Play.Find<LeverDoorFSM>("slide_door");
		PullLever("0.3 1.8");
		Assert.Equal(SlidingDoorState.opening, door.sState);
		Play.Do("wait 1");
		Assert.Equal(SlidingDoorState.opened, door.sState);
		// Precision 2 rounds both sides to two decimals, so a local x within about 0.005 of 1.6
		// passes.
		Assert.Equal(1.6f, door.Door.localPosition.x, 2);
		Assert.NotNull(GameObject.Find("countdown"));

		PullLever("6 2");
		Assert.Equal(SpeakerState.on, Play.Find<SpeakerFSM>("siren").sState);
		Play.Do("wait 1");
		Assert.True(Guard.position.x > 0.5f, "the alerted guard stays at " + Guard.position);
	}

	[Fact]
	public void ALeverLetGoBeforeOneSecondDoesNotToggleAndStartsOver()
	{
		Stage();
		LampFSM lamp = Play.Find<LampFSM>("lamp");
		Walk("-2 2");
		UISprite fill = GameObject.Find("lever_icon").transform.GetChild(0).GetComponent<UISprite>();
		Play.Do("press lever_icon", "wait 0.7");
		// Precision 1 accepts a fill that rounds to 0.7, roughly 0.65 to 0.75, so the fill grows
		// with the time held.
		Assert.Equal(0.7f, fill.fillAmount, 1);
		Play.Do("release lever_icon");
		Assert.Equal(0f, fill.fillAmount);
		// A second 0.7 s hold must not add to the first: together they would pass one second, yet
		// the lamp stays off.
		Play.Do("press lever_icon", "wait 0.7", "release lever_icon");
		Assert.Equal(LampState.off, lamp.currentState);
		// No release here: the lamp turns on while the icon is still held, once the fill
		// completes.
		Play.Do("press lever_icon", "wait 1.1");
		Assert.Equal(LampState.on, lamp.currentState);
	}

	[Fact]
	public void TheSlidingDoorClosesOnlyWhenItsCountdownEnds()
	{
		Stage();
		LeverDoorFSM door = Play.Find<LeverDoorFSM>("slide_door");
		PullLever("0.3 1.8");
		// The first test found the door still opening right after PullLever, so up to 1.1 s more
		// is allowed for it to finish.
		Assert.True(Until(1.1f, () => door.sState == SlidingDoorState.opened));
		Play.Do("wait 4");
		Assert.Equal(SlidingDoorState.opened, door.sState);
		// Four seconds into the open state the countdown reads 1, and 1.1 s later the door is
		// closing and the countdown is gone.
		Assert.Equal("1", Play.Find<UILabel>("count").text);
		Play.Do("wait 1.1");
		Assert.Equal(SlidingDoorState.closing, door.sState);
		Assert.Null(GameObject.Find("countdown"));
		Play.Do("wait 1.1");
		Assert.Equal(SlidingDoorState.closed, door.sState);
		Assert.Equal(0f, door.Door.localPosition.x, 2);
		// Closing also returns the door lever's switch to off.
		Assert.Equal(LampSwitchFSM.LightSwitch.off, Play.Find<LampSwitchFSM>("slide_lever").CurrentState);
	}

	[Fact]
	public void TheGuardSeesTheLeaderByALampOnlyInItsLightWhileItIsOn()
	{
		Stage();
		LampFSM lamp = Play.Find<LampFSM>("lamp");
		// First round: the lamp is off and the leader stands at the spot it lights later; no
		// exclamation comes within a second.
		Walk("-2.6 3.2");
		Assert.False(Until(1, () => Face == "exclamation"));
		Assert.False(lamp.IsStuffInside(Leader));
		PullLever("-2 2");
		Play.Do("release lever_icon");
		// Second round: the lamp is on but the leader is at -4.5 2, outside its light, and is
		// still unseen.
		Walk("-4.5 2");
		Assert.False(Until(1, () => Face == "exclamation"));
		Assert.False(lamp.IsStuffInside(Leader));
		// Third round: the lamp is on and the leader is back in its light, so the guard reacts
		// within a second and plays the caught clip.
		Walk("-2.6 3.2");
		Assert.True(Until(1, () => Face == "exclamation"));
		Assert.True(lamp.IsStuffInside(Leader));
		Assert.Equal("caught", Guard.audio.clip.name);
	}

	// Frees the prisoner (key, cell door), takes the screwdriver and stands with the group at gate_a.
	static Transform GroupAtGateA()
	{
		Stage();
		// Fixed waits rather than Until pace this script, so each wait must cover the walk or hold
		// before it; a slower walk would make the next tap land early.
		Play.Do("tap -6.5 0", "wait 1.5", "tap -6 4", "wait 3", "press key_item", "wait 2.2", "release key_item", "tap -6 4", "wait 2.5");
		Walk("-1.5 0");
		Walk("-6 -3");
		Play.Do("wait 1");
		// The prisoner is returned so the caller can move it and check that it travels with the
		// leader.
		return GameObject.Find("prisoner").transform;
	}

	[Fact]
	public void TheWaterGateMovesTheWholeGroupToTheMatchingGate()
	{
		Transform prisoner = GroupAtGateA();
		Assert.NotNull(GameObject.Find("gate_icon"));
		// the prisoner steps out of the gate and back in: the leader's icon stays, and holding takes the whole 2 s
		prisoner.position = new Vector3(-4.5f, 0.2f, -2.7f);
		Play.Do("wait 0.1");
		prisoner.position = new Vector3(-5.5f, 0.2f, -2.7f);
		Assert.NotNull(GameObject.Find("gate_icon"));
		Play.Do("hold Mouse0 -6 -3");
		// Not at 7 -3 after 1.8 s but there by 2.3 s brackets the 2 s hold.
		Assert.False(Until(1.8f, () => Flat(Leader.position, Point("7 -3")) < 0.1f));
		Assert.True(Until(0.5f, () => Flat(Leader.position, Point("7 -3")) < 0.1f));
		Play.Do("free Mouse0");
		// Precision 1 on the flat distance puts the prisoner within about 0.05 of the target gate,
		// and the leader keeps its 0.2 height.
		Assert.Equal(0f, Flat(prisoner.position, Point("7 -3")), 1);
		Assert.Equal(0.2f, Leader.position.y, 2);
	}

	[Fact]
	public void ThrowsStunTheGuardAndBreakTheLampThatThenSparks()
	{
		Stage();
		Walk("-3 0");
		Walk("-1.5 -1.5");
		// The first tap, at 1.5 -4.5, only shows the throw range; the second, at 0 -3, throws and
		// removes it.
		Play.Do("click throw_item", "tap 1.5 -4.5");
		Assert.NotNull(GameObject.Find("throw_range(Clone)"));
		Play.Do("tap 0 -3");
		Assert.Null(GameObject.Find("throw_range(Clone)"));
		Assert.True(Until(2, () => Guard.audio.clip.name == "stunned"));
		Assert.NotEmpty(Rings("rock"));
		// The stone count drops to 1 after this throw and to 0 after the next, so the stage starts
		// with two.
		Assert.Equal("1", GameObject.Find("throw_item").transform.FindChild("num").GetComponent<UILabel>().text);
		// The stunned guard shows "Z..." and hides its face icon at alpha 0.
		Assert.Contains("Z...", GameObject.Find("hud_text").GetComponent<HUDText>().texts);
		Assert.Equal(0f, Play.Find<UISprite>("face_icon").alpha);

		Walk("-2 1");
		// The second and last stone goes to -2 4, at the lamp.
		Play.Do("wait 3", "click throw_item", "tap -2 4");
		LampFSM lamp = Play.Find<LampFSM>("lamp");
		Assert.True(Until(2, () => lamp.currentState == LampState.broken));
		Assert.NotEmpty(Rings("glass_broken"));
		Assert.Equal("0", GameObject.Find("throw_item").transform.FindChild("num").GetComponent<UILabel>().text);
		Assert.True(Count("sparks(Clone)") > 0);
		// A broken lamp leaves its lever with no lock instance.
		Assert.Null(Play.Find<LampSwitchFSM>("lamp_lever").LockInstance);
		Play.Do("wait 1.2");
		// Sparks come in bursts: all gone 1.2 s after the check above, then back within 2 s.
		Assert.Equal(0, Count("sparks(Clone)"));
		Assert.True(Until(2, () => Count("sparks(Clone)") > 0));
	}

	[Fact]
	public void TheSirenLeverRaisesTheAlertAgainOnceTheSirenIsOver()
	{
		Stage();
		SpeakerFSM siren = Play.Find<SpeakerFSM>("siren");
		PullLever("6 2");
		// Up to 13 s for the siren to go off by itself; the lever icon then still answers, and a
		// full hold turns the siren on again.
		Assert.True(Until(13, () => siren.sState == SpeakerState.off));
		Play.Do("press lever_icon", "wait 1.2");
		Assert.Equal(SpeakerState.on, siren.sState);
	}

	[Fact]
	public void AGuardSwitchingLampsLeavesTheSirenLeverAlone()
	{
		Stage();
		// Tagged as a lamp guard in the open_switch state and set down at the siren lever, the
		// guard is where a lamp guard would switch a lamp; the siren must stay off.
		Guard.gameObject.tag = "lamp_guards";
		Guard.GetComponent<GuardAIManager>().GState = GuardStates.open_switch;
		Guard.position = new Vector3(6, 0.2f, 2);
		Play.Do("wait 0.5");
		Assert.Equal(SpeakerState.off, Play.Find<SpeakerFSM>("siren").sState);
		// Checking the log for "Exception" catches errors logged during the frames, which the test
		// would not otherwise see.
		Assert.DoesNotContain("Exception", Play.Log.ToString());
	}

	[Fact]
	public void AFartSmokesAndSwitchesTheFartAreasOffByAnOccupiedCellAndMakesTheGuardCough()
	{
		Stage();
		Walk("-4.5 0");
		Walk("-8 3");
		TweenAlpha hint = GameObject.Find("fart_item").transform.FindChild("hint").GetComponent<TweenAlpha>();
		// At -8 3 the fart item's hint tween runs, and firing the fart there logs the occupied
		// cell_A.
		Assert.True(hint.enabled);
		Play.Do("click fart_item", "wait 0.2");
		Assert.Contains("their is a prison: cell_A", Play.Log.ToString());
		Assert.NotNull(GameObject.Find("fart_smoke(Clone)"));
		// The scale filter keeps only rings wider than 3.9, so exactly one such step ring must
		// exist and other step rings do not count.
		Assert.Single(Rings("step").Where(r => r.transform.localScale.x > 3.9f));
		Play.Do("wait 4.5");
		// After 4.5 s the button is usable again and the hint has stopped.
		Assert.True(Play.Find<UIButton>("fart_item").isEnabled);
		Assert.False(hint.enabled);

		GuardAIManager ai = Guard.GetComponent<GuardAIManager>();
		NavMeshAgent agent = Guard.GetComponent<NavMeshAgent>();
		Walk("-1.5 -1.5");
		Walk("0 -4.4");
		Play.Do("wait 2", "click fart_item");
		// Coughing slows the guard from 1.2 to 0.4 and ends between 1.5 and 2.1 s after this
		// check, when the speed goes back to 1.2.
		Assert.True(Until(0.5f, () => ai.GState == GuardStates.coughing));
		Assert.Equal(0.4f, agent.speed, 2);
		Assert.Equal(GuardAnimationStates.States.coughing, Guard.GetComponent<GuardAnimationStates>().AnimState);
		Assert.Equal("coughing", Guard.audio.clip.name);
		Play.Do("wait 1.5");
		Assert.Equal(GuardStates.coughing, ai.GState);
		Play.Do("wait 0.6");
		Assert.Equal(GuardStates.normal, ai.GState);
		Assert.Equal(1.2f, agent.speed, 2);
	}

	[Fact]
	public void ALoudVoiceMakesASoundCircleAroundTheLeaderUnmutesAndCoolsTheMicDown()
	{
		Stage();
		Walk("0 0");
		UIButton mic = Play.Find<UIButton>("mic_item");
		// Before any voice the guard's audio is muted while the mic controller's is not.
		Assert.True(mic.isEnabled);
		Assert.True(Guard.audio.mute);
		Assert.False(GameObject.Find("MicController").audio.mute);
		// A level of 5 makes no ring; 35 and then 0 make exactly one clipless ring on the leader,
		// about 3.5 wide, unmute the guard and disable the mic.
		Play.Do("mic 5", "wait 0.5");
		Assert.Empty(Rings(""));
		Play.Do("mic 35", "mic 0", "wait 0.3");
		SoundReachOut circle = Assert.Single(Rings(""));
		Assert.Equal(Leader, circle.SoundSource);
		Assert.Equal(3.5f, circle.transform.localScale.x, 1);
		Assert.False(Guard.audio.mute);
		Assert.False(mic.isEnabled);
		// Counting from "mic 0", the mic is still disabled at 3.8 s and enabled again by 4.3 s.
		Play.Do("wait 3.5");
		Assert.False(mic.isEnabled);
		Play.Do("wait 0.5");
		Assert.True(mic.isEnabled);
	}

	[Fact]
	public void AlertedGuardUnlocksItsDoorToRoamAndAfterTheAlertGoesHomeToItsPost()
	{
		Stage();
		Walk("-3 0");
		OpenDoors door = GameObject.Find("guard_door").GetComponentInChildren<OpenDoors>();
		GuardAnimationStates anim = Guard.GetComponent<GuardAnimationStates>();
		PullLever("6 2");
		Play.Do("wait 0.3");
		// The siren sets the guard running, and within 3 s a lock icon for its door appears.
		Assert.Equal(GuardAnimationStates.States.running, anim.AnimState);
		Assert.True(Guard.animation["running"].enabled);
		Assert.True(Until(3, () => GameObject.Find("guard_lock_icon") != null));
		// The stone thrown at 5 -1.2 flies while the door is still locked and the guard is still
		// west of x 2.5.
		Play.Do("wait 0.8", "click throw_item", "tap 5 -1.2");
		Assert.True(door.Locked);
		Assert.True(Guard.position.x < 2.5f);
		Assert.True(Until(2, () => !door.Locked));
		// the guard does not hear its own door, but hears the stone's ring on its way
		Assert.False(Until(0.5f, () => Face == "question_mark"));
		Assert.True(Until(2, () => Face == "question_mark"));
		// The guard then stands at 4 -3 facing the identity rotation, within 0.1 on the floor and
		// 0.1 degree.
		Assert.True(Until(3, () => Flat(Guard.position, Point("4 -3")) < 0.1f && Quaternion.Angle(Guard.rotation, Quaternion.identity) < 0.1f));
		// smoked while roaming, it coughs slowly, then roams on (and after the alert still goes home)
		Walk("6 -4.4");
		Walk("4.5 -4.4");
		// Smoke from 4.5 -4.4 reaches the roaming guard: it is coughing at speed 0.4 after 1 s and
		// still near 4 -3 three seconds later.
		Play.Do("click fart_item", "wait 1");
		Assert.Equal(GuardAnimationStates.States.coughing, anim.AnimState);
		Assert.Equal(0.4f, Guard.GetComponent<NavMeshAgent>().speed, 2);
		Play.Do("wait 3");
		Assert.True(Flat(Guard.position, Point("4 -3")) < 0.1f);
		// Up to 14 s for the guard to return to its post at 0 -3, facing the identity rotation.
		Assert.True(Until(14, () => Flat(Guard.position, Point("0 -3")) < 0.1f && Quaternion.Angle(Guard.rotation, Quaternion.identity) < 0.1f));
	}

	[Fact]
	public void TheCameraFollowsTheLeaderInsideTheBordersAndZoomsOutAndBack()
	{
		Play.Start("opening");
		// The title camera's size is 5.5; the stage camera starts at x -2, z 0 and follows the
		// leader to 6 2 only as far as x 2, z 1.5.
		Assert.Equal(5.5f, Play.Find<Camera>("title_camera").orthographicSize);
		Play.Do("load stage0-1", "click ready_bt", "wait 0.5");
		Transform cam = Camera.main.transform;
		Assert.Equal(-2f, cam.position.x, 1);
		Assert.Equal(0f, cam.position.z, 1);
		Walk("6 2");
		Play.Do("wait 0.3");
		Assert.Equal(2f, cam.position.x, 1);
		Assert.Equal(1.5f, cam.position.z, 1);
		// The leader turns while walking, but unrotate_anchor keeps the identity rotation.
		Assert.NotEqual(Quaternion.identity, Leader.rotation);
		Assert.Equal(Quaternion.identity, GameObject.Find("unrotate_anchor").transform.rotation);

		// After the 1.2 s pause the zoom button widens the main and mask cameras to size 6 and
		// centres the camera at x 0; pressing it again restores 4.5 and x 2.
		Play.Do("click pause_bt", "wait 1.2", "click zoom_bt", "wait 1");
		Assert.Equal(6f, Camera.main.orthographicSize, 2);
		Assert.Equal(6f, Play.Find<Camera>("mask_cam").orthographicSize, 2);
		Assert.Equal(0f, cam.position.x, 1);
		// The quad covers the zoomed view: height 2 × 6 = 12 and width 12 × 16/9 ≈ 21.33, 16/9
		// matching the 1280 by 720 screen that the screen-effects test puts back.
		Assert.Equal(new Vector3(12 * 16 / 9f, 12, 1), GameObject.Find("screen_quad").transform.localScale);
		Play.Do("click zoom_bt", "wait 1");
		Assert.Equal(4.5f, Camera.main.orthographicSize, 2);
		Assert.Equal(2f, cam.position.x, 1);
	}

	[Fact]
	public void TheCameraKeepsInsideBordersPlacedAroundAnotherPoint()
	{
		Play.Start("opening");
		// Loading the stage without ready_bt leaves time to move all four borders by (4, 0, 3);
		// Host.Step then runs one frame with them moved before play starts.
		Host.LoadScene("stage0-1");
		foreach (string b in new[] { "up", "down", "left", "right" })
		{
			GameObject.Find("border_" + b).transform.position += new Vector3(4, 0, 3);
		}
		Host.Step();
		Play.Do("click ready_bt", "wait 0.5");
		// The camera starts at x 2, z 1.5, the same point the leader at 6 2 brings it to in the
		// previous test.
		Assert.Equal(2f, Camera.main.transform.position.x, 1);
		Assert.Equal(1.5f, Camera.main.transform.position.z, 1);
	}

	[Fact]
	public void ScreenEffectsRunOnTheRendererAndSetTheirTextures()
	{
		// The screen is 1920 by 1080 only while the stage starts, so its render textures are made
		// at that size; the finally block puts back 1280 by 720 for later tests even if Stage
		// throws.
		Host.ScreenWidth = 1920;
		Host.ScreenHeight = 1080;
		try
		{
			Stage();
		}
		finally
		{
			Host.ScreenWidth = 1280;
			Host.ScreenHeight = 720;
		}
		Camera main = Camera.main;
		Camera depth = Play.Find<Camera>("DepthNormalCamera");
		Assert.Equal(1920, depth.targetTexture.width);
		// The depth-normal camera sits below the main one at depth -2 and stays disabled, while
		// the main camera asks for depth normals itself.
		Assert.Equal(-2, depth.depth);
		Assert.False(depth.enabled);
		Assert.Equal(DepthTextureMode.DepthNormals, main.depthTextureMode);
		Assert.Equal(0.3f, Value(Effect<EdgeShowUp>(), "_lineWidth"));
		Assert.Equal(1080, Play.Find<Camera>("mask_cam").targetTexture.height);
		Assert.Same(Play.Find<Camera>("mask_cam").targetTexture, Value(Effect<MaskScreen>(), "_Mask"));
		Assert.Same(Play.Find<Camera>("outline_cam").targetTexture, Value(Effect<OverlayScreen>(), "_Outline"));
		RenderTexture surface = Play.Find<Camera>("surface_cam").targetTexture;
		// The surface texture is 800 high and 1422 wide, from 800 × 16/9 ≈ 1422.2, so it does not
		// follow the 1920 by 1080 screen.
		Assert.Equal(new[] { 1422, 800 }, new[] { surface.width, surface.height });
		Material quad = GameObject.Find("screen_quad").renderer.material;
		Assert.Same(surface, Value(quad, "_MainTex"));
		Assert.Same(Play.Find<Camera>("hidden_cam").targetTexture, Value(quad, "_Hidden"));
		Camera grab = Play.Find<Camera>("Grab_Pass_cam");
		// The grab camera renders into the texture its ReadCamBuffer holds, sits where the main
		// camera is and feeds heat_quad.
		Assert.Same(grab.GetComponent<ReadCamBuffer>().currentRT, grab.targetTexture);
		Assert.Equal(main.transform.position, grab.transform.position);
		Assert.Same(grab.targetTexture, Value(GameObject.Find("heat_quad").renderer.material, "_MainTex"));
		// The main camera's per-frame raycast lands on the floor.
		Assert.Equal("floor", main.GetComponent<PerFrameRaycast>().GetHitInfo().collider.name);

		Play.Do("wait 0.2");
		Assert.DoesNotContain("Exception", Play.Log.ToString());
	}

	[Fact]
	public void StagePanelsItemPressStateHalfAlphaAndWinBadges()
	{
		Play.Start("opening");
		Play.Do("load level_selection", "load noob_selector", "click time_bt", "wait 2");
		GameObject root = GameObject.Find("UI_Root");
		// The UI root's first three children must come in this order.
		Assert.Equal(new[] { "Start_Panel", "End_Panel", "Main_Panel" }, Enumerable.Range(0, 3).Select(i => root.transform.GetChild(i).name));
		Assert.Equal(new Vector3(0.55f, 0.55f, 1), GameObject.Find("Main_Panel").transform.localScale);
		Assert.Null(GameObject.Find("badge_1"));

		Play.Do("click ready_bt", "tap -6.5 0", "wait 1.5", "tap -6 4", "wait 3", "press key_item");
		GUINotififcation key = Play.Find<GUINotififcation>("key_item");
		// While key_item is held, both the button's press state and the leader's LastUIHit are
		// set; releasing clears both.
		Assert.True(key.GetPressState());
		Assert.True(Leader.GetComponent<CharacterClickController>().LastUIHit);
		Play.Do("wait 2.2", "release key_item");
		Assert.False(key.GetPressState());
		Assert.False(Leader.GetComponent<CharacterClickController>().LastUIHit);
		// SetHalfAlpha keeps the sprite's colour but gives the button a default alpha of 0.5.
		key.SetHalfAlpha();
		Color c = Play.Find<UISprite>("key_item").color;
		Assert.Equal(new Color(c.r, c.g, c.b, 0.5f), Play.Find<UIButton>("key_item").defaultColor);

		// Fixed taps and waits finish the stage; GetBadgets then reports 3 and all three badge
		// objects show.
		Play.Do("tap -6 4", "wait 2.5", "tap 0 0", "wait 3.5", "tap 8 0", "wait 6");
		Assert.Equal(3, Game.GetBadgets());
		Assert.True(GameObject.Find("badge_1") && GameObject.Find("badge_2") && GameObject.Find("badge_3"));
	}
}
