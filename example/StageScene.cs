// The stage scene stage0-1: a small noob-prison map with its managers, UI and camera.
using System;
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks.Movement;

public static partial class Scenes
{
	static void RegisterStage()
	{
		StagePrefabs();
		Host.RegisterScene("stage0-1", BuildStage);
		Host.RegisterScene("stage0-2", BuildStage);
	}

	// stage0-1 (and stage0-2 on the same map, so that "next stage" has a scene to load). Map (x, z): leader spawn (-8, 0); the corridor
	// z = 0 holds key, fart, throw, screwdriver and mic items, up to the exit (8, 0). North: cell (-6, 4) behind its locked door (-6, 2.5),
	// fart area (-8, 3), lamp (-2, 4) and lever (-2, 2), sliding door (2, 3) to the closed room (2, 4.5) and its lever (0.3, 1.8), siren
	// (6, 4) and lever (6, 2). South: water gates (-6, -3) and (7, -3), a clickable locked store door (-3, -3), the guard's post (0, -3)
	// and, behind a locked door (2.5, -3), its roaming spot (4, -3).
	static void BuildStage()
	{
		GameObject manager = Obj("GameManager");
		GamePlayManager play = manager.AddComponent<GamePlayManager>();
		GameMechanism rules = manager.AddComponent<GameMechanism>();
		string[] stage = Application.loadedLevelName.Substring(5).Split('-');
		play.lvNum = int.Parse(stage[0]) * 10 + int.Parse(stage[1]);
		play.RecordHints = Environment.GetEnvironmentVariable("GAME_RECORD_HINTS") == "1";
		play.MainCharacterPrefab = leaderPrefab.transform;
		play.LeaderSpawnPoint = Obj("leader_spawn", null, -8).transform;
		play.ExtraMainDoors = new Transform[0];
		StageItems();
		StageUI();
		StageMusic();
		StageCamera();
		GameObject floor = Obj("floor", null, 0, -0.55f);
		floor.layer = FloorLayer;
		Box(floor, 20, 1, 12, false);

		// The cell: its spawn point (PrisonStore takes the nearest door), the prisoner, the doors, the fart area by the cell.
		GameObject cell = Obj("cell_A", Obj("PrisonSpawnPoints"), -6, 0, 4);
		cell.AddComponent<PrisonStore>();
		rules.Allies = new Transform[] { Prisoner(-6, 4) };
		GameObject doors = Obj("doors");
		Door(doors, "cell_door", -6, 2.5f, 0);
		Door(doors, "guard_door", 2.5f, -3, 90);
		StoreDoor(-3, -3);
		GameObject fart = Obj("fart_area", null, -8, 0, 3);
		fart.tag = "fart_area";
		Zone(fart, 1.5f, 1.5f);
		fart.AddComponent<FartArea>().SpawnPoint = cell.transform;

		// Lamp and its lever; sliding door, its lever and the room it closes; siren and its lever.
		LampFSM lamp = Lamp(-2, 4);
		lamp.Switch = Lever("lamp_lever", -2, 2, SwitchType.lamp, lamp.transform, null).transform;
		LeverDoorFSM slide = SlidingDoor(2, 3);
		slide.Switch = Lever("slide_lever", 0.3f, 1.8f, SwitchType.sliding_door, slide.transform, null).transform;
		ClosedZone room = Obj("closed_room", null, 2, 0, 4.5f).AddComponent<ClosedZone>();
		Zone(room.gameObject, 2, 1.4f);
		room.SlidingDoors = new Transform[] { slide.transform };
		play.ClosingZone = new Transform[] { room.transform };
		GameObject siren = Obj("siren", null, 6, 0, 4);
		siren.AddComponent<AudioSource>().clip = Clip("siren");
		siren.AddComponent<SpeakerFSM>().Switch = Lever("siren_lever", 6, 2, SwitchType.siren, null, siren.transform).transform;

		// Water gate pair, the guard, the exit.
		OpenWaterGate gateA = Gate("gate_a", -6, -3), gateB = Gate("gate_b", 7, -3);
		gateA.MatchGate = gateB.transform;
		gateB.MatchGate = gateA.transform;
		play.PrisonGuards = new Transform[] { Guard(0, -3, Obj("guard_roam", null, 4, 0, -3).transform) };
		GameObject exit = Obj("exit", null, 8);
		exit.layer = ExitLayer;
		Zone(exit, 1.4f, 1.4f);
		exit.AddComponent<Animation>()["exit_glow"].enabled = false;
		ReturnPointActs acts = exit.AddComponent<ReturnPointActs>();
		acts.LockPrefab = exitLock;
		acts.UIAnchor = Obj("anchor", exit, 0, 2).transform;
	}

	// The items: children of GameItems, ready to pick up (20 mic pieces of one each lie together, enough to unlock the mic).
	static void StageItems()
	{
		GameObject items = Obj("GameItems");
		GameItemManager manager = items.AddComponent<GameItemManager>();
		Item(items, "key", GameItems.key, 1, -6.5f);
		Item(items, "fart", GameItems.fart, 2, -4.5f);
		Item(items, "throw", GameItems.throw_stuff, 2, -3);
		Item(items, "screwdriver", GameItems.screwdriver, 1, -1.5f);
		manager.Mic_Shred = new GameObject[20];
		for (int i = 0; i < 20; i++)
		{
			manager.Mic_Shred[i] = Item(items, "mic", GameItems.mic, 1, 0);
		}
	}

	static GameObject Item(GameObject parent, string name, GameItems kind, int num, float x)
	{
		GameObject go = Obj(name, parent, x);
		go.layer = ItemLayer;
		Zone(go, 0.6f, 0.6f);
		ItemGet get = go.AddComponent<ItemGet>();
		get.ItemKind = kind;
		get.ItemNum = num;
		get.Ready = true;
		return go;
	}

	// UI camera and loading, the UI root whose GenGameGUI makes the three panels, the microphone.
	static void StageUI()
	{
		MenuLoader();
		GameObject.Find("UI_Camera").AddComponent<Camera>();
		GameObject root = Obj("UI_Root");
		root.layer = 8;
		GenGameGUI gui = root.AddComponent<GenGameGUI>();
		gui.StartPanelPrefab = startPanel;
		gui.EndPanelPrefab = endPanel;
		gui.MainPanelPrefab = mainPanel;
		root.AddComponent<StagePanelWiring>();
		GameObject mic = Obj("MicController");
		mic.AddComponent<AudioSource>();
		mic.AddComponent<MicControlC>();
		mic.AddComponent<MicSoundCircle>().SoundPrefab = soundSphere;
	}

	// The main camera looks straight down; its children are the effects' cameras; two quads carry the buffer and heat effects.
	static void StageCamera()
	{
		GameObject go = Obj("main_camera", null, 0, 10);
		go.tag = "MainCamera";
		go.transform.rotation = Quaternion.Euler(90, 0, 0);
		Camera cam = go.AddComponent<Camera>();
		cam.orthographic = true;
		cam.orthographicSize = 4.5f;
		CamMovement move = go.AddComponent<CamMovement>();
		move.UP = Obj("border_up", null, 0, 0, 6).transform;
		move.DN = Obj("border_down", null, 0, 0, -6).transform;
		move.LEFT = Obj("border_left", null, -10).transform;
		move.RIGHT = Obj("border_right", null, 10).transform;
		go.AddComponent<CreateDepthNormals>();
		go.AddComponent<EdgeShowUp>().shader = Shader.Find("Hidden/EdgeShowUp");
		MaskScreen mask = go.AddComponent<MaskScreen>();
		mask.shader = Shader.Find("Hidden/MaskScreen");
		mask.Mask_cam = SubCamera("mask_cam", go);
		OverlayScreen overlay = go.AddComponent<OverlayScreen>();
		overlay.shader = Shader.Find("Hidden/OverlayScreen");
		overlay.Outline_color = SubCamera("outline_cam", go);
		go.AddComponent<DrawRubberBand>();
		go.AddComponent<PerFrameRaycast>().Mask = Layers(FloorLayer);
		SubCamera("Grab_Pass_cam", go).gameObject.AddComponent<ReadCamBuffer>();
		GameObject screen = Obj("screen_quad");
		Paint(screen);
		screen.AddComponent<FillScreen>();
		GetCamRenderBuffer buffers = screen.AddComponent<GetCamRenderBuffer>();
		buffers.CamSurface = SubCamera("surface_cam", go);
		buffers.CamMask = SubCamera("surface_mask_cam", go);
		buffers.CamHidden = SubCamera("hidden_cam", go);
		GameObject heat = Obj("heat_quad");
		Paint(heat);
		heat.AddComponent<Heat>();
	}

	static Camera SubCamera(string name, GameObject main)
	{
		Camera cam = Obj(name, main).AddComponent<Camera>();
		cam.orthographic = true;
		return cam;
	}

	// A floor trigger: from just above the floor (top at -0.05) to below the door panels (0.5), so it meets only what walks in.
	static void Zone(GameObject go, float sx, float sz)
	{
		Box(go, sx, 0.3f, sz, true).center = new Vector3(0, 0.2f, 0);
	}

	static Transform Prisoner(float x, float z)
	{
		GameObject go = Obj("prisoner", null, x, 0.2f, z);
		NavMeshAgent agent = go.AddComponent<NavMeshAgent>();
		agent.angularSpeed = 720;
		agent.speed = 2.6f;
		go.AddComponent<Animation>();
		go.AddComponent<AudioSource>();
		Body(go, false);
		go.AddComponent<PrisonAnimStates>();
		go.AddComponent<FollowATarget>().DoorMask = Layers(DoorLayer);
		go.AddComponent<DoorDetector>().CaptureMask = Layers(DoorLayer);
		go.AddComponent<HPManager>().hpUIString = "prison_B_hp";
		Sounds(go, "hurt", "heal");
		go.AddComponent<BehaviorTree>();
		go.AddComponent<SoundDetector>();
		go.AddComponent<CreateAFollower>();
		Obj("prisoner_dark", go);
		return go.transform;
	}

	// A hinged door under "doors": the holder, its hinge (rotation tween) with the panel on the locked-door layer, and the trigger with OpenDoors.
	static void Door(GameObject doors, string name, float x, float z, float yaw)
	{
		GameObject holder = Obj(name, doors, x, 0, z);
		GameObject hinge = Obj("hinge", holder, -0.6f);
		GameObject panel = Obj("panel", hinge, 0.6f, 1);
		panel.layer = DoorLayer;
		Box(panel, 1.2f, 1, 0.1f, false);
		GameObject zone = Obj("zone", holder);
		Zone(zone, 2, 2);
		OpenDoors door = zone.AddComponent<OpenDoors>();
		door.Door = hinge.transform;
		door.Arc = Obj("arc", holder).transform;
		door.Anchor = Obj("anchor", holder, 0, 2).transform;
		door.LockIcon = lockIcon.transform;
		door.GuardLockIcon = guardLockIcon.transform;
		door.LockFX = new Transform[] { Obj("lock_fx", holder).transform };
		door.SoundSpherePrefab = soundSphere;
		Tween<TweenRotation>(hinge, 0.5f, door.MakeNoise).to = new Vector3(0, -90, 0);
		holder.transform.rotation = Quaternion.Euler(0, yaw, 0);
	}

	// A door that OpenTheDoor opens when the door is clicked (its collider's click event): locked, it asks for the key held on Mouse1.
	static void StoreDoor(float x, float z)
	{
		GameObject holder = Obj("store_door", null, x, 0, z);
		GameObject hinge = Obj("hinge", holder, -0.6f);
		GameObject panel = Obj("panel", hinge, 0.6f, 1);
		panel.layer = WallLayer;
		Box(panel, 1.2f, 1, 0.1f, false);
		OpenTheDoor door = holder.AddComponent<OpenTheDoor>();
		door.Locked = true;
		door.Door = hinge.transform;
		door.DoorCollider = panel.transform;
		door.Arc = Obj("arc", holder).transform;
		door.UIAnchor = Obj("anchor", holder, 0, 2).transform;
		door.LockIcon = guardLockIcon.transform;
		Tween<TweenRotation>(hinge, 0.5f, null).to = new Vector3(0, -90, 0);
		Wire(holder, delegate
		{
			door.OpenThisDoor(true);
			if (door.Locked)
			{
				door.SetListeningKey();
			}
		});
	}

	// A lever: the wire (LineRenderer) to what it controls, its trigger, the handle tween and the hold icons.
	static LampSwitchFSM Lever(string name, float x, float z, SwitchType type, Transform control, Transform siren)
	{
		GameObject go = Obj(name, null, x, 0, z);
		go.AddComponent<LineRenderer>();
		LampSwitchFSM lever = go.AddComponent<LampSwitchFSM>();
		lever.switchType = type;
		lever.ControlLamp = control;
		lever.ControlSiren = siren;
		lever.CurrentState = LampSwitchFSM.LightSwitch.off;
		GameObject zone = Obj("zone", go);
		Zone(zone, 1.2f, 1.2f);
		lever.Trigger = zone.AddComponent<CollisionStateNotification>();
		lever.UIAnchor = Obj("anchor", go, 0, 2).transform;
		lever.Switch = Tween<TweenRotation>(Obj("handle", go, 0, 1), 0.3f, lever.MakeNoise);
		lever.Switch.to = new Vector3(0, 0, -60);
		lever.LockPrefab = leverIcon;
		lever.SmallLockPrefab = smallLeverIcon;
		lever.SoundSpherePrefab = soundSphere;
		lever.BrokenFX = sparks;
		lever.LineWayPoints = Obj("wires", go).transform;
		Obj("wire_end", lever.LineWayPoints.gameObject).transform.position = (control ?? siren).position;
		return lever;
	}

	// The lamp: its lit area (tag lamp) and bulb (tag lamp_bulb) as children, the light and spark anchor.
	static LampFSM Lamp(float x, float z)
	{
		GameObject go = Obj("lamp", null, x, 0.5f, z);
		Paint(go);
		LampFSM lamp = go.AddComponent<LampFSM>();
		lamp.currentState = LampState.off;
		lamp.LightOn = new Material(Shader.Find("lamp_on"));
		lamp.LightOff = new Material(Shader.Find("lamp_off"));
		lamp.CaptureMask = Layers(FellowLayer, GuardLayer);
		lamp.CircularLight = Obj("circular_light", go);
		Obj("search_light_circular", go).AddComponent<Light2D>();
		lamp.BrokenFXPrefab = sparks;
		lamp.FXAnchor = Obj("fx_anchor", go, 0, 1).transform;
		GameObject area = Obj("light_area", go);
		area.tag = "lamp";
		area.layer = LightLayer;
		SphereCollider lit = area.AddComponent<SphereCollider>();
		lit.radius = 2;
		lit.isTrigger = true;
		GameObject bulb = Obj("bulb", go);
		bulb.tag = "lamp_bulb";
		bulb.layer = BulbLayer;
		bulb.AddComponent<SphereCollider>().radius = 0.3f;
		return lamp;
	}

	// The sliding door: the slider (position tween) with its panel, the arc, and the sliding OpenDoors trigger that records who opened it.
	static LeverDoorFSM SlidingDoor(float x, float z)
	{
		GameObject holder = Obj("slide_door", null, x, 0, z);
		LeverDoorFSM door = holder.AddComponent<LeverDoorFSM>();
		GameObject slider = Obj("slider", holder);
		GameObject panel = Obj("panel", slider, 0, 1);
		panel.layer = DoorLayer;
		Box(panel, 1.6f, 1, 0.1f, false);
		door.Door = slider.transform;
		Tween<TweenPosition>(slider, 1, door.UpdateDoorState).to = new Vector3(1.6f, 0, 0);
		door.Arc = Obj("arc", holder).transform;
		Paint(door.Arc.gameObject);
		door.CountDownPrefab = countdown;
		door.SoundSpherePrefab = soundSphere;
		door.UIAnchor = Obj("anchor", holder, 0, 2).transform;
		GameObject zone = Obj("zone", holder);
		Zone(zone, 2, 1.2f);
		OpenDoors record = zone.AddComponent<OpenDoors>();
		record.SlidingDoor = true;
		record.Locked = false;
		record.Door = slider.transform;
		record.Arc = door.Arc;
		record.Anchor = door.UIAnchor;
		record.LockFX = new Transform[0];
		record.SoundSpherePrefab = soundSphere;
		door.oDoors = record;
		return door;
	}

	// A water gate: its trigger, an always-ready ItemGet (the gate itself is not picked up) and OpenWaterGate.
	static OpenWaterGate Gate(string name, float x, float z)
	{
		GameObject go = Obj(name, null, x, 0, z);
		Zone(go, 1.2f, 1.2f);
		ItemGet get = go.AddComponent<ItemGet>();
		get.ItemKind = GameItems.others;
		get.Ready = true;
		get.NoNeedLight = true;
		OpenWaterGate gate = go.AddComponent<OpenWaterGate>();
		gate.LockIcon = gateIcon.transform;
		gate.Anchor = Obj("anchor", go, 0, 2).transform;
		return gate;
	}

	// The guard at its post facing north: sight (flashlight bone, search light, lamps), hearing, face icon, and two trees (post, roaming).
	static Transform Guard(float x, float z, Transform roam)
	{
		GameObject go = Obj("guard", null, x, 0.2f, z);
		go.tag = "guards";
		go.layer = GuardLayer;
		go.AddComponent<NavMeshAgent>().angularSpeed = 360;
		go.AddComponent<Animation>();
		go.AddComponent<AudioSource>();
		Body(go, false);
		Sounds(go, "caught", "hit", "stunned", "question", "coughing");
		go.AddComponent<GuardAnimationStates>().Spine = Obj("spine", go, 0, 1).transform;
		GuardLightDetection sight = go.AddComponent<GuardLightDetection>();
		sight.CaptureMask = Layers(FellowLayer, BulbLayer, DoorLayer);
		sight.LampMask = Layers(LightLayer, BulbLayer);
		sight.UseLongDetector = true;
		sight.FaceIcon = faceIcon.transform;
		sight.HudTextPrefab = hudText.transform;
		sight.UIAnchor = Obj("ui_anchor", go, 0, 2).transform;
		GameObject flash = Obj("flashlight:polySurface4", go);
		flash.AddComponent<SkinnedMeshRenderer>().rootBone = Obj("flash_bone", go, 0, 0.5f, 0.3f).transform;
		Obj("search_light", flash).AddComponent<Light2D>();
		go.AddComponent<GuardAIManager>().DoorMask = Layers(DoorLayer);
		go.AddComponent<SoundDetector>();
		GuardTree(go, Obj("guard_post", null, x, 0, z).transform, true);
		GuardTree(go, roam, false);
		return go.transform;
	}

	static void GuardTree(GameObject guard, Transform home, bool start)
	{
		BehaviorTree tree = guard.AddComponent<BehaviorTree>();
		tree.startWhenEnabled = start;
		GHCheckLamp check = new GHCheckLamp();
		check.LampSwitch = new SharedTransform();
		check.Lamp = new SharedTransform();
		GHGoHome walk = new GHGoHome();
		walk.Home = home;
		walk.UseHearing = true;
		walk.arriveDistance = 0.1f;
		walk.OriginalRotation = new SharedQuaternion();
		walk.speed = new SharedFloat { Value = 1.2f };
		walk.angularSpeed = new SharedFloat { Value = 360 };
		walk.objectHeard = new SharedTransform();
		walk.objectHeardLastPos = new SharedVector3();
		tree.tasks.Add(check);
		tree.tasks.Add(walk);
	}

	static T Tween<T>(GameObject go, float duration, Action done) where T : UITweener
	{
		T tween = go.AddComponent<T>();
		tween.duration = duration;
		tween.enabled = false;
		if (done != null)
		{
			tween.onFinished.Add(done);
		}
		return tween;
	}
}
