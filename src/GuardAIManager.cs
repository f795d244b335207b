/*
 * Runs a guard's behavior trees and two interruptions to them: slowing down after touching
 * smoke-tagged objects, and stopping at locked doors on its nav path. StartToRoam and StopToRoam
 * wait until chasing is cleared, then swap between bt[0] and bt[1]. A smoke collision saves the
 * speed and animation and disables the current tree, and RestoreSpeed puts them back after
 * slowTime. CheckLockedDoorOnThePath records doorToUnlock and returns a stop point;
 * StartToOpenTheDoor relies on that door when it resumes the tree.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;

public class GuardAIManager : MonoBehaviour {
	
	private GamePlayManager gm;
	public Transform CurrentPursueTarget;
	private NavMeshAgent agent;
	private BehaviorTree[] bt;
	private BehaviorTree currentBehavior;
	private GuardAnimationStates gAnim;
	private GuardAnimationStates.States lastAnimState;
	/// <summary>
	/// Lamps reported through AddBrokenLamps; there is no duplicate check, and only membership is
	/// queried.
	/// </summary>
	IList brokenLamps = new List<Transform>();
	public Quaternion OriginalRotation;
	public GuardStates GState;
	public LayerMask DoorMask;

	private float runSpeed = 2.7f;
	private float slowSpeed = .4f;
	private float lastSpeed;
	/// <summary>
	/// Seconds the smoke slowdown lasts; the cough sound fades one second earlier.
	/// </summary>
	private float slowTime = 2f;
	private bool chasing;
	private bool hurting;
	private bool hitted;
	private Ray newRay;
	private Transform doorToUnlock;
	public bool NotForGuard;
	private bool faded;
	private SoundClipManager sound;
	private GuardLightDetection glDetect;
	protected bool paused = false;

	void Awake(){
		// Read in Awake, so this is the rotation at load time, before Start or any movement.
		OriginalRotation = transform.rotation;
	}
	void Start () {
		gm = GameObject.Find("GameManager").GetComponent<GamePlayManager>();
		if(!CurrentPursueTarget) CurrentPursueTarget= gm.MainCharacter;
		agent = GetComponent<NavMeshAgent>();
		gAnim = GetComponent<GuardAnimationStates>();
		bt = GetComponents<BehaviorTree>();
		lastAnimState = GuardAnimationStates.States.none;
		sound = GetComponent<SoundClipManager>();
		glDetect = GetComponent<GuardLightDetection>();
		// Needs at least one BehaviorTree on the object; bt[0] is the default tree.
		currentBehavior = bt[0];
	}

	/// <summary>
	/// Maps agent speed to animation: under 0.1 is static, 0.1 to 1 is walking and above 1 is
	/// running, so slowSpeed 0.4 shows walking and runSpeed 2.7 shows running.
	/// </summary>
	public void ChangeAnimBySpeed(){
		float velocity = Vector3.Magnitude(agent.velocity);
		if(velocity < .1f){
			gAnim.ChangeAnimStates(GuardAnimationStates.States.static_patrol);
		}else if(velocity >= .1 && velocity <= 1){
			gAnim.ChangeAnimStates(GuardAnimationStates.States.walking_patrol);
		}else if(velocity > 1){
			gAnim.ChangeAnimStates(GuardAnimationStates.States.running);
		}
	}

	void OnPauseGame()
	{
		currentBehavior.DisableBehavior(true);
		if(agent.enabled)
			agent.SetDestination(transform.position);
		paused = true;
	}
	void OnResumeGame()
	{
		currentBehavior.EnableBehavior();
		paused = false;
	}

	public void SetChasing(bool chase){
		this.chasing = chase;
	}
	public void SetHurting(bool hurt){
		this.hurting = hurt;
	}
	public bool GetChasing(){
		return chasing;
	}

	public bool GetHurting(){
		return hurting;
	}

	public void StartToRoam(){
		StartCoroutine( WaitToRoam() );
	}
	public void StopToRoam(){
		StartCoroutine( WaitToStopRoam() );
	}
	IEnumerator WaitToRoam(){
		yield return StartCoroutine(WaitForEndChasing());
		// With only one tree, bt[0] is still disabled and currentBehavior keeps pointing at it.
		bt[0].DisableBehavior();
		if(bt.Length > 1){
			bt[1].EnableBehavior();
			currentBehavior = bt[1];
		}
	}
	IEnumerator WaitToStopRoam(){
		yield return StartCoroutine(WaitForEndChasing());
		bt[0].EnableBehavior();
		currentBehavior = bt[0];
		if(bt.Length > 1){
			bt[1].DisableBehavior();
		}
	}
	IEnumerator WaitForEndChasing(){
		while(chasing){
			yield return null;
		}
	}

	void OnCollisionEnter(Collision col){
		if(col.gameObject.tag == "fart_smoke"){
			GState = GuardStates.coughing;
			// A coroutine starts on each smoke contact; the first to finish while the guard is
			// still coughing restores state, and later ones find it normal and exit.
			StartCoroutine(RestoreSpeed());
			// Speed and animation are saved only while no sound plays, so a repeated contact does
			// not store slowSpeed as the speed to restore.
			if(!audio.isPlaying){
				faded = false;
				lastSpeed = agent.speed;
				lastAnimState = gAnim.AnimState;
				CoughingSoundFX();
				agent.speed = slowSpeed;
				gAnim.ChangeAnimStates(GuardAnimationStates.States.coughing);
				currentBehavior.DisableBehavior(true);

			}
		}
	}
	public void CoughingSoundFX(){
		sound.PlaySound(sound.Clips[4],true);
		StartCoroutine(FadeCoughing(true));
	}

	public void SetHitReady() { hitted = true; }
	public void SetHitNotReady() { hitted = false; }
	public bool IfHitReady() { return hitted; }
	public void SetHitReady(bool on){
		this.hitted = on;
	}
	IEnumerator FadeCoughing(bool start){
		// With slowTime 2 this waits 1 second, then fades only if Clips[4] is still the loaded
		// clip.
		yield return new WaitForSeconds(slowTime -1);
		if(!faded){
			if(audio.clip == sound.Clips[4])sound.FadeSound();
			faded = true;
		}else{
			yield break;
		}
	}
	IEnumerator RestoreSpeed(){
		yield return new WaitForSeconds(slowTime);  
		if(GState == GuardStates.coughing){
			GState = GuardStates.normal;
			agent.speed = lastSpeed;
			gAnim.ChangeAnimStates(lastAnimState);
			currentBehavior.EnableBehavior();
		}else{
			yield break;
		}
	}

	public void AddBrokenLamps(Transform lamp){
		brokenLamps.Add(lamp);
	}
	public bool KnownBrokenLamp(Transform lamp){
		return brokenLamps.Contains(lamp);
	}

	/// <summary>
	/// Raises every corner 0.5 up and casts along each segment, using the segment length as the ray
	/// range. The first locked door hit returns a point 0.4 units back toward the previous corner,
	/// at the guard's height: corners (0,0,0) to (10,0,0) with a hit at x=5 give x=4.6.
	/// Vector3.zero means no locked door was found.
	/// </summary>
	public Vector3 CheckLockedDoorOnThePath(NavMeshPath path){
		float rayLength = 0.2f;
		Vector3 heightOffset = new Vector3(0, 0.5f, 0);
		Vector3[] corners = path.corners;
		Vector3 nextDir = transform.forward;
		IList tempCorners = new List<Vector3>();
		// Reset on each call so a door found earlier does not leave its flag set.
		NotForGuard = false;
		foreach(Vector3 pos in corners){
			tempCorners.Add(pos + heightOffset);
		}
		corners = new Vector3[tempCorners.Count];
		tempCorners.CopyTo(corners, 0);
		for(int i=1; i < corners.Length; ++i){
			rayLength = Vector3.Distance(corners[i],corners[i-1]);
			nextDir = (corners[i]-corners[i-1])/rayLength;
			newRay = new Ray(corners[i-1],nextDir);
			RaycastHit hitRaycast;
			if(Physics.Raycast(newRay,out hitRaycast,rayLength,DoorMask)){
				if(hitRaycast.transform.gameObject.layer == 23){//23 = LockedDoor layer
					if(hitRaycast.transform.parent.parent.GetComponentInChildren<OpenDoors>().Locked){
						NotForGuard = hitRaycast.transform.parent.parent.GetComponentInChildren<OpenDoors>().NotForGuards;
						doorToUnlock = hitRaycast.transform;
						Vector3 openDoorLoc = hitRaycast.point + (corners[i-1] - hitRaycast.point)/Vector3.Distance(corners[i-1],hitRaycast.point) * 0.4f;
						openDoorLoc = new Vector3(openDoorLoc.x,transform.position.y,openDoorLoc.z);
						return openDoorLoc;
					}
				}
			}
		}
		return Vector3.zero;
	}
	/// <summary>
	/// Expects loc from CheckLockedDoorOnThePath. The coroutine waits until the guard is within 0.1
	/// of loc, plays the stand animation, waits for the door to unlock, then resumes the tree at
	/// runSpeed.
	/// </summary>
	public void StartToOpenTheDoor(Vector3 loc){
		Vector3 openDoorLoc = new Vector3(loc.x,transform.position.y,loc.z);
		GState = GuardStates.unlock_door;
		currentBehavior.DisableBehavior(true);
		if(doorToUnlock != null) 
			agent.SetDestination(openDoorLoc);
		StartCoroutine(RestoreAgentFromOpenDoor(.1f,loc));
	}

	IEnumerator WaitForArriving(float dist, Vector3 target){
		while(Vector3.Distance(transform.position,target) > dist){
			yield return null;
		}
	}
	IEnumerator WaitDoorOpen(){
		OpenDoors opDoor = doorToUnlock.parent.parent.GetComponentInChildren<OpenDoors>();
		while(opDoor.Locked){
			yield return null;
		}
	}
	IEnumerator RestoreAgentFromOpenDoor(float dist,Vector3 target){
		yield return StartCoroutine( WaitForArriving(dist,target));
		gAnim.ChangeAnimStates(GuardAnimationStates.States.stand);
		yield return StartCoroutine(WaitDoorOpen());
		agent.speed = runSpeed;
		gAnim.ChangeAnimStates(GuardAnimationStates.States.running);
		GState = GuardStates.normal;
		currentBehavior.EnableBehavior();
	}

	void Update(){
	}
}
