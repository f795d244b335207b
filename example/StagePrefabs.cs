// The stage's prefabs (assets the stage objects name or Resources.Load) and the editor data that travels with them: clip events and the panel wiring.
using System;
using UnityEngine;

public static partial class Scenes
{
	// Layers the scripts compare or mask: UI 8, lamp light 9, fellows 10, guards 11, floor 12, walls 13, bulbs 14, exit 15, items 16, locked doors 23.
	const int LightLayer = 9, FellowLayer = 10, GuardLayer = 11, FloorLayer = 12, WallLayer = 13, BulbLayer = 14, ExitLayer = 15, ItemLayer = 16, DoorLayer = 23;
	/// <summary>
	/// These are set in StagePrefabs and LeaderPrefab and read by the stage builders, so
	/// StagePrefabs must run before any stage scene is built.
	/// </summary>
	static GameObject leaderPrefab, soundSphere, hudText, sparks, lockIcon, guardLockIcon, gateIcon, leverIcon, smallLeverIcon, countdown, faceIcon, exitLock;
	static GameObject startPanel, endPanel, mainPanel;

	/// <summary>
	/// Builds the stage prefabs in dependency order. soundSphere and hudText exist before
	/// LeaderPrefab uses them, and the lock and lever icons exist before any door or lever refers
	/// to them.
	/// </summary>
	static void StagePrefabs()
	{
		soundSphere = Host.NewPrefab("sound_sphere");
		// soundSphere is never registered by name. The feet, the stone, the doors, the levers and
		// the microphone reach it only through the field.
		SoundReachOut reach = Obj("ring", soundSphere).AddComponent<SoundReachOut>();
		reach.gameObject.AddComponent<AudioSource>();
		Paint(reach.gameObject);
		reach.gameObject.AddComponent<SphereCollider>().isTrigger = true;
		reach.Step = Sfx("step");
		reach.Rock = Sfx("rock");
		reach.OpenDoor = Sfx("open_door");
		reach.CloseDoor = Sfx("close_door");
		reach.GlassBroken = Sfx("glass_broken");
		reach.SlidingDoor = Sfx("sliding_door");
		reach.Lever = Sfx("lever");
		GameObject pond = Host.NewPrefab("sound_repond");
		pond.AddComponent<SoundRepondOut>();
		Paint(pond);
		Host.RegisterPrefab("sound_repond", pond);
		// The hint footprints are painted and removed after 4 seconds; the leader's own footprints
		// below last 2.
		Host.RegisterPrefab("hintLeftStep", Footprint("hintLeftStep", 4));
		Host.RegisterPrefab("hintRightStep", Footprint("hintRightStep", 4));
		GameObject body = Host.NewPrefab("dead_body");
		Paint(body);
		Host.RegisterPrefab("dead_body", body);
		hudText = Host.NewPrefab("hud_text");
		hudText.AddComponent<HUDText>();
		sparks = Host.NewPrefab("sparks");
		// The sparks are not painted and use RightAway with a time of 1.
		Fading(sparks, 1, true);
		// The lock icon is pressable and has two fill sprites: Icon's "fill_a", then "fill_b"
		// added here, plus a hidden hint label.
		lockIcon = Icon("lock_icon", true, "fill_a");
		Obj("fill_b", lockIcon).AddComponent<UISprite>().fillAmount = 0;
		Fade(Label("hint", lockIcon, "hold the key"));
		guardLockIcon = Icon("guard_lock_icon", false, "fill");
		gateIcon = Icon("gate_icon", false, "fill");
		leverIcon = Icon("lever_icon", true, "fill");
		smallLeverIcon = Icon("lever_icon_small", false, "fill");
		exitLock = Icon("exit_lock", false, "fill");
		countdown = Icon("countdown", false, "fill");
		Label("count", countdown);
		faceIcon = Icon("face_icon", false, "count");
		faceIcon.AddComponent<TweenAlpha>().enabled = false;
		// Child 0 is the "count" fill sprite that Icon created, so the face icon's first child
		// carries both a sprite and a label.
		faceIcon.transform.GetChild(0).gameObject.AddComponent<UILabel>();
		LeaderPrefab();
		StagePanels();
	}

	// The leader: walking, footprints, doors ahead, hud, HP, followers, throwing; its clips carry the step and throw events.
	static void LeaderPrefab()
	{
		leaderPrefab = Host.NewPrefab("leader");
		GameObject go = leaderPrefab;
		go.tag = "main_character";
		go.layer = FellowLayer;
		go.AddComponent<NavMeshAgent>().angularSpeed = 720;
		go.AddComponent<Animation>();
		go.AddComponent<AudioSource>();
		Body(go, true);
		CharacterClickController walk = go.AddComponent<CharacterClickController>();
		// The mask sets bits 11, 12, 15 and 27: 2048 + 4096 + 32768 + 134217728 = 134256640.
		walk.Mask = Layers(GuardLayer, FloorLayer, ExitLayer, 27);
		walk.DoorMask = Layers(DoorLayer);
		walk.LowSpeed = 1.5f;
		walk.HighSpeed = 3;
		walk.Gather_Point = Fading(Host.NewPrefab("gather_point"), 0.5f, true).transform;
		GameObject range = Host.NewPrefab("throw_range");
		range.AddComponent<FollowTransform>();
		range.AddComponent<SphereCollider>().radius = 3.5f;
		// The throw range's trigger starts disabled.
		range.collider.enabled = false;
		walk.ThrowRangePrefab = range;
		CreateFootPrints feet = go.AddComponent<CreateFootPrints>();
		feet.Left_Foot = Footprint("footprint_left", 2).transform;
		feet.Right_Foot = Footprint("footprint_right", 2).transform;
		// The foot anchors sit 0.15 to each side of the leader along local x.
		feet.Left_Anchor = Obj("left_anchor", go, -0.15f).transform;
		feet.Right_Anchor = Obj("right_anchor", go, 0.15f).transform;
		feet.SoundCollisionPrefab = soundSphere.transform;
		feet.MakeStepSound = true;
		go.AddComponent<DoorDetector>().CaptureMask = Layers(DoorLayer);
		CharacterHud hud = go.AddComponent<CharacterHud>();
		hud.HudTextPrefab = hudText;
		hud.UIAnchor = Obj("ui_anchor", go, 0, 2).transform;
		hud.FartSmokePrefab = Host.NewPrefab("fart_smoke");
		hud.FartSmokePrefab.tag = "fart_smoke";
		hud.FartSmokePrefab.AddComponent<Rigidbody>();
		hud.FartSmokePrefab.AddComponent<SphereCollider>().radius = 1.5f;
		Fading(hud.FartSmokePrefab, 4, true);
		// This string names the "prison_A_hp" object that StagePanels builds in the main panel.
		// That is the only HP entry with Init_In_Jail false.
		go.AddComponent<HPManager>().hpUIString = "prison_A_hp";
		Sounds(go, "hurt", "heal");
		go.AddComponent<CreateAFollower>();
		go.AddComponent<FollowOrderController>();
		go.AddComponent<ItemDiscover>().CaptureMask = Layers(ItemLayer);
		// While "sneaking" plays, it loops every 0.6 seconds, calling PlantLeftFoot at 0 and
		// PlantRightFoot at 0.3.
		ClipEvents steps = go.AddComponent<ClipEvents>();
		steps.Clip = "sneaking";
		steps.Length = 0.6f;
		steps.Loop = true;
		steps.Times = new float[] { 0, 0.3f };
		steps.Calls = new string[] { "PlantLeftFoot", "PlantRightFoot" };
		// "pitch" does not loop: ThrowActionInFrame fires at 0.35, and FadeToIdel at 0.8, its
		// length.
		ClipEvents pitch = go.AddComponent<ClipEvents>();
		pitch.Clip = "pitch";
		pitch.Length = 0.8f;
		pitch.Times = new float[] { 0.35f, 0.8f };
		pitch.Calls = new string[] { "ThrowActionInFrame", "FadeToIdel" };
		ThrowStuff launcher = Obj("launcher", go, 0, 1.5f, 0.4f).AddComponent<ThrowStuff>();
		launcher.ThrowablePrefab = Host.NewPrefab("stone");
		launcher.ThrowablePrefab.AddComponent<Rigidbody>();
		launcher.ThrowablePrefab.AddComponent<SphereCollider>().radius = 0.3f;
		launcher.ThrowablePrefab.AddComponent<SoundShapEmitter>().soundPrefab = soundSphere;
		// Unlike the ones made with RightAway, the stone is painted, lasts 3 seconds and has
		// WaitCommand set.
		Fading(launcher.ThrowablePrefab, 3, false).WaitCommand = true;
		Obj("unrotate_anchor", go).AddComponent<PartialParent>();
		Obj("path_line", go).AddComponent<LineRenderer>();
	}

	// GenGameGUI's three panels: the start (ready, hint, mode, limits), the end (results, badges, its buttons) and the main (items, HP, counters, menu).
	static void StagePanels()
	{
		startPanel = Host.NewPrefab("start_panel");
		startPanel.AddComponent<UIPanel>();
		startPanel.AddComponent<TweenAlpha>().enabled = false;
		// The start panel's tween fades toward 0, while the end panel's tween below starts from 0.
		startPanel.GetComponent<TweenAlpha>().to = 0;
		GameObject init = Obj("Init_Panel", startPanel);
		Obj("ready_bt", init).AddComponent<UISprite>().gameObject.AddComponent<GUINotififcation>();
		Obj("hint_box", init).AddComponent<UIToggle>();
		Label("stage_num", Label("stage_mode", init).gameObject);
		GameObject time = Obj("time_limit", init);
		Label("time_gold", time);
		Label("time_silver", time);
		GameObject tap = Obj("tap_limit", init);
		Label("tap_gold", tap);
		Label("tap_silver", tap);
		Label("tap_bronze", tap);
		endPanel = Host.NewPrefab("end_panel");
		endPanel.AddComponent<UIPanel>();
		endPanel.AddComponent<TweenAlpha>().enabled = false;
		endPanel.GetComponent<TweenAlpha>().from = 0;
		// The array holds pairs of name and text, read two at a time, which makes six labels. The
		// first one, stage_mode_end, has empty text.
		string[] labels = { "stage_mode_end", "", "cleared_label", "CLEARED", "failed_label", "FAILED", "time_out_label", "TIME OUT", "no_way_out_label", "NO WAY OUT", "key_out_label", "NO KEYS LEFT" };
		for (int i = 0; i < labels.Length; i += 2)
		{
			Label(labels[i], endPanel, labels[i + 1]).gameObject.AddComponent<TweenPosition>().enabled = false;
		}
		// This needs the first pair's label to exist as a direct child of the end panel.
		Label("stage_num", endPanel.transform.FindChild("stage_mode_end").gameObject);
		Label("record_label", endPanel);
		foreach (string name in new string[] { "replay_bt", "next_bt", "return_bt" })
		{
			Obj(name, endPanel).AddComponent<UISprite>().gameObject.AddComponent<UIButton>();
		}
		GameObject badges = Obj("badges", endPanel);
		badges.AddComponent<LevelBadgeDisplay>();
		for (int i = 1; i <= 3; i++)
		{
			Fade(Obj("badge_" + i, badges).AddComponent<UISprite>());
		}
		Label("best", Obj("time_best", endPanel));
		Label("best", Obj("tap_best", endPanel));
		mainPanel = Host.NewPrefab("main_panel");
		mainPanel.AddComponent<MainPanelManager>();
		GameObject items = Obj("item_container", mainPanel);
		Label("num", Obj("mic_lock", items).AddComponent<UISprite>().gameObject);
		foreach (string name in new string[] { "key_item", "fart_item", "throw_item", "mic_item" })
		{
			GameObject item = Obj(name, items);
			item.AddComponent<UISprite>().spriteName = name;
			item.AddComponent<UIButton>();
			item.AddComponent<GUINotififcation>();
			// Every item except mic_item counts its pieces.
			item.AddComponent<ItemUIFS>().Countable = name != "mic_item";
			Label("num", item, "0");
			GameObject empty = Obj("empty", item);
			empty.AddComponent<UISprite>().spriteName = name;
			empty.AddComponent<TweenAlpha>().enabled = false;
			Fade(Label("hint", item));
		}
		GameObject prisons = Obj("prisons", mainPanel);
		Label("num", prisons);
		prisons.AddComponent<TweenAlpha>().enabled = false;
		foreach (string name in new string[] { "prison_A_hp", "prison_B_hp", "prison_C_hp" })
		{
			GameObject hp = Obj(name, mainPanel);
			// Only prison_A_hp starts outside the jail; prison_B_hp and prison_C_hp start in it.
			hp.AddComponent<HPUIState>().Init_In_Jail = name != "prison_A_hp";
			Obj("hp", hp).AddComponent<UISprite>();
			Obj("jail", hp).AddComponent<UISprite>();
			GameObject aid = Obj("aid", hp);
			aid.AddComponent<UISprite>();
			aid.AddComponent<IconUIFS>();
			Obj("green", aid).AddComponent<UISprite>();
		}
		Label("time_counter", mainPanel);
		Label("tap_counter", mainPanel);
		GameObject menu = Obj("menu_container", mainPanel);
		menu.AddComponent<UISprite>();
		menu.AddComponent<TweenAlpha>().enabled = false;
		GameMenu gameMenu = menu.AddComponent<GameMenu>();
		gameMenu.Pause = Obj("pause_bt", menu).transform;
		gameMenu.Pause.gameObject.AddComponent<UISprite>().spriteName = "pause_icon";
		gameMenu.Pause.gameObject.AddComponent<UIButton>();
		string[] buttons = { "zoom_bt", "restart_bt", "home_bt" };
		// The order zoom, restart, home is what WireStagePanels relies on when it wires Buttons[0]
		// to Buttons[2].
		gameMenu.Buttons = new Transform[buttons.Length];
		for (int i = 0; i < buttons.Length; i++)
		{
			GameObject bt = Obj(buttons[i], menu);
			bt.AddComponent<UISprite>();
			bt.AddComponent<UIButton>();
			bt.AddComponent<TweenAlpha>().enabled = false;
			gameMenu.Buttons[i] = bt.transform;
		}
	}

	// What the panel prefabs' buttons and tweens call, wired on the copies GenGameGUI made.
	public static void WireStagePanels()
	{
		MainPanelManager main = GameObject.Find("Main_Panel").GetComponent<MainPanelManager>();
		GameMenu menu = GameObject.Find("menu_container").GetComponent<GameMenu>();
		UIToggle hint = GameObject.Find("hint_box").GetComponent<UIToggle>();
		// Each click flips the hint toggle's value.
		Wire(hint.gameObject, delegate { hint.value = !hint.value; });
		Wire(GameObject.Find("replay_bt"), main.ReStart);
		Wire(GameObject.Find("next_bt"), main.GoNext);
		Wire(GameObject.Find("return_bt"), main.GoSelector);
		Wire(GameObject.Find("fart_item"), main.FartFunc);
		Wire(GameObject.Find("throw_item"), GameObject.Find("throw_item").GetComponent<ItemUIFS>().ModeChange);
		Wire(GameObject.Find("mic_item"), GameObject.Find("mic_item").GetComponent<ItemUIFS>().SetButtonEnable);
		Wire(menu.Pause.gameObject, menu.PauseAndPlay);
		Wire(menu.Buttons[0].gameObject, menu.ZoomInAndOut);
		Wire(menu.Buttons[1].gameObject, menu.Restart);
		Wire(menu.Buttons[2].gameObject, menu.ReturnMenu);
		// Each time the menu's alpha tween finishes, ToggleButton runs.
		menu.GetComponent<TweenAlpha>().onFinished.Add(menu.ToggleButton);
		// The badges are shown once the cleared label's position tween finishes.
		GameObject.Find("cleared_label").GetComponent<TweenPosition>().onFinished.Add(GameObject.Find("badges").GetComponent<LevelBadgeDisplay>().ShowBadge);
	}

	// A UI icon that follows a world anchor, with its fill sprite as first child.
	static GameObject Icon(string name, bool pressable, string child)
	{
		// The icon's sprite name equals the prefab name, and its single child, the fill sprite,
		// starts at a fill of 0.
		GameObject go = Host.NewPrefab(name);
		go.AddComponent<UISprite>().spriteName = name;
		go.AddComponent<UIFollowTarget>();
		if (pressable)
		{
			go.AddComponent<GUINotififcation>();
		}
		Obj(child, go).AddComponent<UISprite>().fillAmount = 0;
		return go;
	}

	static GameObject Footprint(string name, float time)
	{
		GameObject go = Host.NewPrefab(name);
		Fading(go, time, false);
		return go;
	}

	/// <summary>
	/// Only objects that are not removed right away are painted. The returned WaitToDestroy lets
	/// callers set more fields, as the stone does with WaitCommand.
	/// </summary>
	static WaitToDestroy Fading(GameObject go, float time, bool rightAway)
	{
		if (!rightAway)
		{
			Paint(go);
		}
		WaitToDestroy wait = go.AddComponent<WaitToDestroy>();
		wait.DestroyTime = time;
		wait.RightAway = rightAway;
		return wait;
	}

	static void Paint(GameObject go)
	{
		MeshRenderer r = go.AddComponent<MeshRenderer>();
		// Gives the object a white, opaque Diffuse material.
		r.material = new Material(Shader.Find("Diffuse"));
		r.material.color = new Color(1, 1, 1, 1);
	}

	// A character's collider: from its feet (0.2 above the floor) to 1.1, so it meets the floor zones and the rays at 0.5-1 above its feet.
	// It moves, so it carries a (kinematic) Rigidbody as Unity needs for trigger messages.
	static void Body(GameObject go, bool trigger)
	{
		// A height of 1 centered at 0.4 spans local -0.1 to 0.9, which is 0.1 to 1.1 for a
		// character placed at y = 0.2.
		Box(go, 0.6f, 1, 0.6f, trigger).center = new Vector3(0, 0.4f, 0);
		go.AddComponent<Rigidbody>();
	}

	static void Sounds(GameObject go, params string[] clips)
	{
		SoundClipManager sound = go.AddComponent<SoundClipManager>();
		// One one-second clip is made per name, in the given order.
		sound.Clips = Array.ConvertAll(clips, Sfx);
	}

	// A sound effect clip: a second long.
	static AudioClip Sfx(string name)
	{
		AudioClip clip = Clip(name);
		clip.length = 1;
		return clip;
	}

	/// <summary>
	/// ORs one bit per layer. For example, Layers(DoorLayer) is 1 &lt;&lt; 23 = 8388608. No
	/// arguments give 0, and a repeated layer sets the same bit once.
	/// </summary>
	static int Layers(params int[] layers)
	{
		int mask = 0;
		foreach (int l in layers)
		{
			mask |= 1 << l;
		}
		return mask;
	}
}

// Stands in for the events the editor puts on an animation clip: while the clip plays, calls each function when the clip time passes its mark.
public class ClipEvents : MonoBehaviour
{
	public string Clip;
	public float Length;
	public bool Loop;
	/// <summary>
	/// Times and Calls are parallel, so Calls needs at least as many entries as Times; Fire reads
	/// Calls[i] for each Times[i].
	/// </summary>
	public float[] Times;
	public string[] Calls;
	/// <summary>
	/// -1 means the clip is not playing. The first frame the clip is enabled, t becomes 0, and
	/// Fire(-1, 0) fires any mark at 0.
	/// </summary>
	float t = -1;

	void Update()
	{
		// The Animation must have a state named Clip.
		AnimationState s = animation[Clip];
		if (!s.enabled)
		{
			t = -1;
			return;
		}
		float from = t;
		// Clip time advances by the frame time scaled by the state's speed.
		t = t < 0 ? 0 : t + Time.deltaTime * s.speed;
		Fire(from, t);
		// When a looping clip wraps, marks are fired again from -1. For example, with Length 0.6
		// and t going from 0.55 to 0.65, Fire(0.55, 0.65) fires nothing. Then t becomes 0.05 and
		// Fire(-1, 0.05) fires the mark at 0, PlantLeftFoot.
		if (Loop && t >= Length)
		{
			t -= Length;
			Fire(-1, t);
		}
	}

	/// <summary>
	/// Fires every mark in the half-open range (from, to], so a mark equal to from, already fired
	/// last frame, is not fired again.
	/// </summary>
	void Fire(float from, float to)
	{
		for (int i = 0; i < Times.Length; i++)
		{
			if (Times[i] > from && Times[i] <= to)
			{
				gameObject.SendMessage(Calls[i], SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}

// Stands in for the onClick and onFinished lists the panel prefabs carry: wires the copies once they exist.
public class StagePanelWiring : MonoBehaviour
{
	/// <summary>
	/// Wires the panels when this component wakes.
	/// </summary>
	void Awake()
	{
		Scenes.WireStagePanels();
	}
}
