/*
 * Lever that drives a lamp, a sliding door, a siren or a door with a siren, as chosen by
 * switchType. Unless the switch is disabled, Update reads its CollisionStateNotification trigger
 * each frame: the main character gets an icon to hold, an enemy gets a small icon and turns an off
 * lever on by itself, and an empty trigger removes the icon. A full one-second fill toggles the
 * lever through Switch_On_Enter or Switch_Off_Enter, which call the controlled LampFSM,
 * LeverDoorFSM or SpeakerFSM and play the lever tween.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class LampSwitchFSM : MonoBehaviour {
	public bool SlidingDoor;
	public SwitchType switchType;

	public enum LightSwitch{on = 0, off};
	public WhoInsideCollision whoOpenSwitch = WhoInsideCollision.None;
	public Transform ControlLamp;
	public Transform ControlSiren;
	public CollisionStateNotification Trigger;
	public Transform UIAnchor;
	public TweenRotation Switch;
	public GameObject LockPrefab;
	public GameObject SmallLockPrefab;
	public GameObject LockInstance;
	public GameObject SoundSpherePrefab;
	public LightSwitch CurrentState;
	public Transform LineWayPoints;
	public GameObject BrokenFX;
	public bool Broken;

	/// <summary>
	/// The lever itself followed by every child of LineWayPoints in child order; built once in
	/// Start.
	/// </summary>
	private IList linePoints = new List<Transform>();
	private Transform whoIsIn;
	private bool disableSwitch;
	private LineRenderer line;
	private float duration = 1.0f;
	private GamePlayManager gpm;
	private float seg;
	private GUINotififcation UINotify;



	// Use this for initialization
	void Start () {
		line = GetComponent<LineRenderer>();

		linePoints.Add(transform);
		for(int i=0; i < LineWayPoints.childCount; i++){
			linePoints.Add(LineWayPoints.GetChild(i));
		}
		// The wire is traced out and back: N points give 2N vertices, so lever A with waypoints B
		// and C gives A,B,C,C,B,A, all at height 2.2.
		line.SetVertexCount(linePoints.Count*2);
		for(int i=0; i < linePoints.Count; i++){
			Transform linePoint =  (Transform)linePoints[i];
			Vector3 PointPos =  new Vector3(linePoint.position.x, 2.2f, linePoint.position.z);
			line.SetPosition(i, PointPos);
		}
		for(int i=0; i < linePoints.Count; i++){
			Transform linePoint =  (Transform)linePoints[linePoints.Count-(i+1)];
			Vector3 PointPos =  new Vector3(linePoint.position.x, 2.2f, linePoint.position.z);
			line.SetPosition(i + linePoints.Count, PointPos);
		}

		line.SetWidth(0.025f, 0.025f);


		// An off start state is pushed to the controlled object here; an on start state is left as
		// it is.
		if(CurrentState == LightSwitch.off)
			Switch_Off_Enter();

		if(switchType == SwitchType.siren)
			DrawElectronicWires(false);


		// gpm is looked up only in game, and every later use of it sits behind the same NotInGame
		// check.
		if(!Trigger.NotInGame)
			gpm = GameObject.Find("GameManager").GetComponent<GamePlayManager>();

		// A lever marked Broken forces its lamp into broken directly, without LampBroken_Enter,
		// and blocks all icon handling.
		if(Broken){
			ControlLamp.GetComponent<LampFSM>().currentState = LampState.broken;
			DisableSwitch(true);
		}
	}

	void GenLockInstance(GameObject prefab){
		// At most one icon exists, and seg restarts so each new icon begins with an empty fill.
		if(LockInstance == null){
			
			seg = 0;
			// The icon is an NGUI child of Main_Panel on layer 8 that follows UIAnchor, mapped
			// from the main camera into the UI camera.
			LockInstance = NGUITools.AddChild(GameObject.Find("Main_Panel"), prefab);
			if(Trigger.NotInGame)
				LockInstance.GetComponent<GUINotififcation>().MainCharacter =Trigger.MainCharacter;
			LockInstance.layer = 8;
			LockInstance.GetComponent<UIFollowTarget>().uiCamera = GameObject.Find("UI_Camera").camera;
			LockInstance.GetComponent<UIFollowTarget>().gameCamera = Camera.main;
			LockInstance.GetComponent<UIFollowTarget>().target = UIAnchor;
			if(CurrentState == LightSwitch.off){
				LockInstance.GetComponent<UISprite>().spriteName = "switch_off";	
			}
			else{
				LockInstance.GetComponent<UISprite>().spriteName = "switch_on";		
			}
		}
	}
	/// <summary>
	/// Resets the icon's last hit, if it has a GUINotififcation, before destroying it; with no icon
	/// it only nulls the field.
	/// </summary>
	void ClearLockInstance(){
		if(LockInstance != null){
			if(LockInstance.GetComponent<GUINotififcation>() != null)
				LockInstance.GetComponent<GUINotififcation>().ResetLastHit();
			Destroy(LockInstance);
		}
		LockInstance = null;
	}

	public void DrawElectronicWires(bool on){
		line.enabled = on;
	}

	void SwitchOnAndOff(){
		// Remembers who pulled the lever so that the next MakeNoise can credit them as the sound's
		// source.
		whoIsIn = Trigger.GetWho();
		if(CurrentState == LightSwitch.on){
			Switch_Off_Enter();
		}
		else
			Switch_On_Enter();
	}

	/// <summary>
	/// Disabling removes any icon and spawns the broken FX at UIAnchor; passing false only lifts
	/// the block.
	/// </summary>
	public void DisableSwitch(bool on){
		disableSwitch = on;
		if(on){
			ClearLockInstance();
			Instantiate(BrokenFX, UIAnchor.position, Quaternion.identity);
		}
	}
	void UpdateLockIcon(){
		// With the main character inside, a change of occupant rebuilds the icon; doors get one
		// only while fully closed or opened, and sirens only while their speaker is off.
		if(Trigger.GetWhoIsInside() == WhoInsideCollision.MainCharacter){
			if(Trigger.WhoChanged)
				ClearLockInstance();
			switch(switchType){
			case SwitchType.lamp:
				GenLockInstance(LockPrefab);
				break;
			case SwitchType.sliding_door:
				if(ControlLamp.GetComponent<LeverDoorFSM>().sState == SlidingDoorState.closed || ControlLamp.GetComponent<LeverDoorFSM>().sState == SlidingDoorState.opened)
					GenLockInstance(LockPrefab);
				break;
			case SwitchType.sliding_door_siren:
				if(ControlLamp.GetComponent<LeverDoorFSM>().sState == SlidingDoorState.closed || ControlLamp.GetComponent<LeverDoorFSM>().sState == SlidingDoorState.opened)
					GenLockInstance(LockPrefab);
				break;
			case SwitchType.siren:
				if(ControlSiren.GetComponent<SpeakerFSM>().sState == SpeakerState.off)
					GenLockInstance(LockPrefab);
				break;
			default:
				break;
			}

			if(LockInstance != null){
				// While the icon is held, the character's nav path is stopped and the fill grows
				// by deltaTime over duration, one second; at 1 the lever toggles and the icon is
				// removed. Letting go empties the fill.
				if(LockInstance.GetComponent<GUINotififcation>().GetPressState()){
					if(!Trigger.NotInGame){
						if(gpm.GetMainCharacter().GetComponent<NavMeshAgent>().hasPath)
							gpm.GetMainCharacter().GetComponent<NavMeshAgent> ().Stop();
					}
					else{
						if(Trigger.MainCharacter.GetComponent<NavMeshAgent>().hasPath)
							Trigger.MainCharacter.GetComponent<NavMeshAgent> ().Stop();
					}
					seg += Time.deltaTime / duration;
					LockInstance.transform.GetChild(0).GetComponent<UISprite>().fillAmount = seg;
					if(seg >= 1){
						seg = 0;
						SwitchOnAndOff();
						LockInstance.transform.GetChild(0).GetComponent<UISprite>().fillAmount = seg;
						ClearLockInstance();
					}
				}
				else{
					seg = 0;
					LockInstance.transform.GetChild(0).GetComponent<UISprite>().fillAmount = seg;
				}
			}

		}
		else if(Trigger.GetWhoIsInside() == WhoInsideCollision.Enemy){
			// An enemy gets the small icon when it first enters, for lamps and for doors at rest
			// only.
			if(Trigger.WhoChanged){
				switch(switchType){
				case SwitchType.lamp:
					GenLockInstance(SmallLockPrefab);
					break;
				case SwitchType.sliding_door:
					if(ControlLamp.GetComponent<LeverDoorFSM>().sState == SlidingDoorState.closed || ControlLamp.GetComponent<LeverDoorFSM>().sState == SlidingDoorState.opened)
						GenLockInstance(SmallLockPrefab);
					break;
				default:
					break;
				}
			}
			// Counts only on an icon made just above; for a door that is moving or a siren lever
			// no icon is made, and nothing is counted.
			if(CurrentState == LightSwitch.off){
				switch(switchType){
					case SwitchType.lamp:
						GenLockInstance(SmallLockPrefab);
						break;
					case SwitchType.sliding_door:
						if(ControlLamp.GetComponent<LeverDoorFSM>().sState == SlidingDoorState.closed || ControlLamp.GetComponent<LeverDoorFSM>().sState == SlidingDoorState.opened)
							GenLockInstance(SmallLockPrefab);
						break;
					default:
						break;
				}
				if(LockInstance == null)
					return;
				// An enemy needs no press: the fill runs on its own, so an enemy turns an off
				// lever on after about one second and never turns one off.
				seg += Time.deltaTime / duration;
				LockInstance.transform.GetChild(0).GetComponent<UISprite>().fillAmount = seg;
				if(seg >= 1){
					seg = 0;
					SwitchOnAndOff();
					LockInstance.transform.GetChild(0).GetComponent<UISprite>().fillAmount = seg;
					ClearLockInstance();
				}
			}

				
		}
		else{
			// With nobody inside, the icon and the fill progress are dropped.
			if( LockInstance != null){
				if(LockInstance.GetComponent<GUINotififcation>()){
					LockInstance.GetComponent<GUINotififcation>().ResetLastHit();
				}
				ClearLockInstance();
			}
			
			seg = 0;
		}

	}

	public void MakeNoise(){
		// Fires at most once per toggle, because whoIsIn is cleared after the size-3.5 lever sound
		// is spawned.
		if(whoIsIn != null){
			GameObject soundIns = Instantiate(SoundSpherePrefab, UIAnchor.position, Quaternion.identity) as GameObject;
			soundIns.GetComponentInChildren<SoundReachOut>().StartReachOut(3.5f, SFXItems.lever);
			soundIns.GetComponentInChildren<SoundReachOut>().SoundSource = whoIsIn;
			whoIsIn = null;
		}
	}
	#region SwitchState Function
	void Switch_On_Enter(){
		switch(switchType){
			case SwitchType.lamp:
				ControlLamp.GetComponent<LampFSM>().LampOn_Enter();
				DrawElectronicWires(true);
				if(!Trigger.NotInGame)
					gpm.TurnOnALamp();
				break;
			case SwitchType.sliding_door:
				ControlLamp.GetComponent<LeverDoorFSM>().OpenTheDoor();
				DrawElectronicWires(true);
				break;
			case SwitchType.sliding_door_siren:
			ControlLamp.GetComponent<LeverDoorFSM>().OpenTheDoor();
			if(ControlSiren)
				ControlSiren.GetComponent<SpeakerFSM>().SwitchSiren(true);
			DrawElectronicWires(true);
				break;
			case SwitchType.siren:
				if(ControlSiren)
					ControlSiren.GetComponent<SpeakerFSM>().SwitchSiren(true);
				// Siren levers keep the wire hidden, as Start does for them.
				DrawElectronicWires(false);
				break;
			default:
				break;
		}
		Switch.PlayReverse();
		CurrentState = LightSwitch.on;
	}
	void Switch_On_Update(){

	}
	void Switch_On_Leave(){
		
	}

	/// <summary>
	/// Public because LeverDoorFSM calls it when its open timer runs out. Door levers keep drawing
	/// the wire when off, and a siren lever leaves its speaker untouched.
	/// </summary>
	public void Switch_Off_Enter(){
		switch(switchType){
			case SwitchType.lamp:
				ControlLamp.GetComponent<LampFSM>().LampOff_Enter();
				DrawElectronicWires(false);
				break;
			case SwitchType.sliding_door:
				ControlLamp.GetComponent<LeverDoorFSM>().CloseTheDoor();
				DrawElectronicWires(true);
				break;
			case SwitchType.sliding_door_siren:
				ControlLamp.GetComponent<LeverDoorFSM>().CloseTheDoor();
				DrawElectronicWires(true);
				break;
			case SwitchType.siren:
				break;
			default:
				break;
		}
		Switch.PlayForward();
		if(LockInstance){
			
			LockInstance.GetComponent<UISprite>().spriteName = "switch_off";
		}
		CurrentState = LightSwitch.off;
	}
	void Switch_Off_Update(){
		
	}
	void Switch_Off_Leave(){
		
	}
	#endregion
	// Update is called once per frame
	void Update () {
		// A disabled switch keeps its state but ignores everyone in its trigger.
		if(!disableSwitch){
			UpdateLockIcon();
		}
		switch(CurrentState){
			
		case LightSwitch.on:
			break;
		case LightSwitch.off:
			break;
		default:
			break;
		}
	}
}
