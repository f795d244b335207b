/*
 * Builds guard vision from fans of horizontal rays. GetTargetInSight clears and refills
 * collideCollection and lampCollection, then returns true if any transform in gmm.FellowList was
 * hit. It runs up to three passes: a narrow flashlight cone, a long pass that counts objects only
 * when they stand inside a detected lamp, and a short ring around the body. LampOff and LampBroken
 * read the lamps from the last call and set lampWatching, which the lamp getters return. The
 * component also drives the face icon and HUD text, times the stun sleep in Update, and delays the
 * question-mark sound.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;

public class GuardLightDetection : MonoBehaviour {

	/// <summary>
	/// Range of the check from a lamp hit toward the lamp's centre; with its margin it is used as
	/// 2.1.
	/// </summary>
	const float lampRadius = 2f;

	public bool UseFlashLight = true;
	public bool UseShortDetector = true;
	public bool UseLongDetector;
	public bool UseWallDetector;

	public LayerMask CaptureMask;
	public LayerMask LampMask;

	public Transform FaceIcon;
	public Transform UIAnchor;
	public Transform HudTextPrefab;
	public Transform InTheLamp;

	public float MinimumLightAngle = 65f;
	public float MaximumLightAngle = 360f;
	public int MinimumRay = 20;
	public int MaximumRay = 60;
	/// <summary>
	/// Reach of the lamp pass, far beyond DectectLength.
	/// </summary>
	private float extraLength = 20f;

	/// <summary>
	/// ChangeSightRange overwrites LightAngle and RayCount on every sight check, so these inspector
	/// values only feed the first rayCastAngle computed in Start.
	/// </summary>
	public float LightAngle = 65f;
	public int RayCount = 11;
	public float DectectLength = 4f;
	public float ShortDectectLength = 1f;
	private bool sightWidened;

	private float rayCastAngle;
	private float widenLength;
	private Vector3 rayDir;
	private Ray newRay;
	private Vector3 startPos;
	private Vector3 offestHeight;
	private Transform flashLight;
	private GameObject searchLight;
	
	IList collideCollection = new List<Transform>();
	IList lampCollection = new List<Transform>();
	
	GamePlayManager gm;
	GameMechanism gmm;
	HUDText mText;
	GameObject faceIconInstance;
	GameObject hudText;
	GuardAnimationStates animStates;
	bool sleep;
	/// <summary>
	/// Stun timer: sleepSeg grows by deltaTime/sleepCounter, and each full unit adds one to
	/// sleepTime; with 1 and 10 the guard sleeps about ten seconds.
	/// </summary>
	float sleepSeg = .0f; 
	int sleepTime = 0;
	int maxSleepTime =10;
	float sleepCounter = 1.0f;

	SoundClipManager sound;

	Transform lampWatching;

	bool delaySound;
	/// <summary>
	/// Shared by the question-sound delay and the cooldown that follows it; each phase resets it to
	/// 0.
	/// </summary>
	float seg = 0;
	float delayTime = .8f;
	bool soundPlaying;

	public bool StopAlert = true;
	GameObject iconCount;

	void Start () {
		searchLight = BasicHelper.FindAnyChildren(transform,"search_light").gameObject;
		searchLight.GetComponent<Light2D>().LightDetail = Light2D.LightDetailSetting.Rays_100;

		// The flashlight rig's root bone supplies the origin and forward direction for the
		// flashlight and lamp passes.
		flashLight = transform.FindChild("flashlight:polySurface4").gameObject.GetComponent<SkinnedMeshRenderer>().rootBone;

		animStates = gameObject.GetComponent<GuardAnimationStates>();
		// With the defaults, 65/(11-1) gives 6.5 degrees between rays.
		rayCastAngle = LightAngle/(RayCount - 1);
		rayDir = Quaternion.AngleAxis(-LightAngle/2,Vector3.up) * transform.forward;
		offestHeight = new Vector3(0,.5f,0);
		startPos = transform.position + offestHeight;
		newRay = new Ray(startPos,rayDir);
		gm = GameObject.Find("GameManager").GetComponent<GamePlayManager>();
		gmm = GameObject.Find("GameManager").GetComponent<GameMechanism>();

		faceIconInstance = NGUITools.AddChild(GameObject.Find("Main_Panel"),FaceIcon.gameObject);
		faceIconInstance.layer = 8;
		UIFollowTarget uiFollower = faceIconInstance.GetComponent<UIFollowTarget>();
		uiFollower.uiCamera = GameObject.Find("UI_Camera").camera;
		uiFollower.gameCamera = Camera.main;
		uiFollower.target = UIAnchor;
		iconCount = faceIconInstance.transform.GetChild(0).gameObject;

		hudText = NGUITools.AddChild(GameObject.Find("Main_Panel"),HudTextPrefab.gameObject);
		hudText.AddComponent<UIFollowTarget>().target = UIAnchor;
		hudText.GetComponent<UIFollowTarget>().uiCamera = GameObject.Find("UI_Camera").camera;
		hudText.GetComponent<UIFollowTarget>().gameCamera = Camera.main;
		mText = hudText.GetComponent<HUDText>();

		sound = GetComponent<SoundClipManager>();

		ActivateFaceUI(GuardFaceIcon.happy);
		lampCollection.Clear();
		iconCount.SetActive(false);
	}


	public Transform GetCurrentLamp(){
		return lampWatching;
	}
	public Transform GetCurrentLampSwitch(){
		if(lampWatching != null){
			return lampWatching.GetComponent<LampFSM>().Switch;
		}
		return null;
	}

	/// <summary>
	/// Walks lampCollection until it finds an off lamp. lampWatching ends as that lamp, as the last
	/// lamp when none is off, or as null when the collection is empty; returns whether any lamp was
	/// off.
	/// </summary>
	public bool LampOff(){
		bool off = false;
		if(lampCollection.Count > 0){
			foreach(Transform lamp in lampCollection){
					lampWatching = lamp;
				if(lamp.GetComponent<LampFSM>().currentState == LampState.off){
					off = true;
					break;
				}else{
					off = false;
				}
			}
		}else{
			lampWatching = null;
			off = false;
		}
		
		return off;
	}
	/// <summary>
	/// Only the first collected lamp is tested, because the loop breaks whatever that lamp's state
	/// is; lampWatching becomes that lamp.
	/// </summary>
	public bool LampBroken(){
		bool broken = false;
		if(lampCollection.Count > 0){
			foreach(Transform lamp in lampCollection){
					lampWatching = lamp;
				if(lamp.GetComponent<LampFSM>().currentState == LampState.broken){
					broken = true;
				}else{
					broken = false;
				}
				break;
			}
		}else{
			lampWatching = null;
			broken = false;
		}
		
		return broken;
	}
	/// <summary>
	/// Order matters: each pass calls ChangeSightRange first, so the flashlight and lamp passes use
	/// 65 degrees with 20 rays and the short pass uses 360 degrees with 60 rays.
	/// </summary>
	public bool GetTargetInSight(){
		collideCollection.Clear();
		lampCollection.Clear();
		if( UseFlashLight ){
			ChangeSightRange(false);
			startPos = flashLight.position;
			// Flattens the flashlight direction by taking its x and z with the guard's forward y.
			Vector3 flashDir = new Vector3(flashLight.forward.x,transform.forward.y,flashLight.forward.z);
			// The fan starts at -LightAngle/2 and turns rayCastAngle per ray; 20 rays at 65/19 ≈
			// 3.42 degrees end at +32.5.
			rayDir = Quaternion.AngleAxis(-LightAngle/2,Vector3.up) * flashDir;
			newRay = new Ray(startPos,rayDir);
			for(int i = 0 ; i < RayCount ; ++i){
				RaycastHit hitRaycast;
				if(Physics.Raycast(newRay,out hitRaycast,DectectLength,CaptureMask)){
					collideCollection.Add(hitRaycast.transform);
				}
				
				Debug.DrawRay(startPos,rayDir*DectectLength,Color.green);
				rayDir = Quaternion.AngleAxis(rayCastAngle,Vector3.up) * rayDir;
				newRay = new Ray(startPos,rayDir);
			}
		}
		if( UseLongDetector ){
			ChangeSightRange(false);
			Transform lampDetected = null;
			startPos = flashLight.position;
			Vector3 flashDir = new Vector3(flashLight.forward.x,transform.forward.y,flashLight.forward.z);
			rayDir = Quaternion.AngleAxis(-LightAngle/2,Vector3.up) * flashDir;
			newRay = new Ray(startPos,rayDir);
			for(int i = 0 ; i < RayCount ; ++i){
				RaycastHit hitRaycast;
				if(Physics.Raycast(newRay,out hitRaycast,extraLength,LampMask)){
					if(hitRaycast.transform.tag == "lamp"){
						Vector3 toLampCentre = hitRaycast.transform.position - hitRaycast.point;
						Debug.DrawRay(hitRaycast.point,toLampCentre,Color.cyan);
						RaycastHit lightRay;
						// A hit on a lamp counts only if a second ray from the hit point toward
						// the lamp's centre reaches a lamp_bulb within 2.1; a direct bulb hit
						// counts at once.
						if(Physics.Raycast(new Ray(hitRaycast.point,toLampCentre),out lightRay,lampRadius + .1f,CaptureMask)){
							if(lightRay.transform.tag == "lamp_bulb"){
								lampDetected = hitRaycast.transform.parent;
								if(!lampCollection.Contains(lampDetected)) lampCollection.Add(lampDetected);
							}else{
								lampDetected = null;
							}
						}
					}else if(hitRaycast.transform.tag == "lamp_bulb"){
						lampDetected = hitRaycast.transform.parent;
						if(!lampCollection.Contains(lampDetected)) lampCollection.Add(lampDetected);
					}else{
						lampDetected = null;
					}
				}else{
					lampDetected = null;
				}
				if(lampDetected != null){
					// For a ray that found a lamp, the same ray is cast again against CaptureMask,
					// and its hit is kept only when the lamp's LampFSM reports it inside.
					if(Physics.Raycast(newRay,out hitRaycast,extraLength,CaptureMask)){
						if(!collideCollection.Contains(hitRaycast.transform)
							&& lampDetected.GetComponent<LampFSM>().IsStuffInside(hitRaycast.transform)){
							if(!collideCollection.Contains(hitRaycast.transform))
								collideCollection.Add(hitRaycast.transform);
						}
					}
				}
					
				Debug.DrawRay(startPos,rayDir*extraLength,Color.green);
				rayDir = Quaternion.AngleAxis(rayCastAngle,Vector3.up) * rayDir;
				newRay = new Ray(startPos,rayDir);
			}
		}
		if( UseShortDetector ){
			ChangeSightRange(true);
			startPos = transform.position + offestHeight;
			rayDir = Quaternion.AngleAxis(-LightAngle/2,Vector3.up) * transform.forward;
			newRay = new Ray(startPos,rayDir);
			// The first ray points straight back (-180 degrees) and gets 0.05, which matches the
			// formula below.
			float rayLength = 0.05f;
			for(int i = 0 ; i < RayCount ; ++i){
				Debug.DrawRay(startPos,rayDir*rayLength,Color.green);
				RaycastHit hitRaycast;
				if(Physics.Raycast(newRay,out hitRaycast,rayLength,CaptureMask) 
					&& !collideCollection.Contains(hitRaycast.transform)) 
					collideCollection.Add(hitRaycast.transform);
				rayDir = Quaternion.AngleAxis(rayCastAngle,Vector3.up) * rayDir;
				newRay = new Ray(startPos,rayDir);
				// Sets the length for the next ray, which grows the more it faces forward: with
				// ShortDectectLength 1, ahead gives 2.05, sideways 1.05 and behind 0.05.
				rayLength = ShortDectectLength * Vector3.Dot(transform.forward,rayDir) + (ShortDectectLength + .05f);
			}
		}
		// Only fellows in GameMechanism's list make the check true; other hits stay in the vision
		// list.
		foreach(Transform fellow in gmm.FellowList){
			if(collideCollection.Contains(fellow)){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Casts from startPos as the last sight pass left it; a wall is recognised by a transform name
	/// starting with "polySurface".
	/// </summary>
	public bool IfSeeWallDirectly(Vector3 dir,float len){
		bool see = false;
		rayDir = dir;
		newRay = new Ray(startPos,rayDir);
		RaycastHit raycast;
		if(Physics.Raycast(newRay,out raycast,len,CaptureMask)){
			if(raycast.transform.name.StartsWith("polySurface")){
				see = true;
			}
		}
		return see;
	}
	public bool IfSeeDoorSidely(Vector3 dir,float len){
		bool see = false;
		rayDir = dir;
		newRay = new Ray(startPos,rayDir);
		RaycastHit raycast;
		if(Physics.Raycast(newRay,out raycast,len,CaptureMask))
			if(raycast.transform.gameObject.layer == 23){//LockedDoor layer
				see = true;
			}
		return see;
	}

	public void ChangeSightRange(bool widen){
		if(widen){
			LightAngle = MaximumLightAngle;
			RayCount = MaximumRay;
			sightWidened = true;
			// The wide setting gives 360/59 ≈ 6.1 degrees per ray; the narrow one gives 65/19 ≈
			// 3.42.
			rayCastAngle = LightAngle/(RayCount - 1);
		}else{
			LightAngle = MinimumLightAngle;
			RayCount = MinimumRay;
			sightWidened = false;
			rayCastAngle = LightAngle/(RayCount - 1);
		}
	}
	public void CancelAlert(){
		StopAlert = true;
		gm.CancelAlert();
	}

	/// <summary>
	/// Exclamation plays Clips[0] at once; question only arms the delayed sound when its cooldown
	/// is not running, so repeated question faces do not stack sounds.
	/// </summary>
	public void ActivateFaceUI(GuardFaceIcon face){
		if(face == GuardFaceIcon.exclamation){
			faceIconInstance.GetComponent<UISprite>().spriteName = "exclamation";
			faceIconInstance.GetComponent<TweenAlpha>().PlayForward();
			iconCount.SetActive(false);
			sound.PlaySound(sound.Clips[0],false);
		}else if(face == GuardFaceIcon.happy){
			faceIconInstance.GetComponent<UISprite>().spriteName = string.Empty;
			faceIconInstance.GetComponent<TweenAlpha>().enabled = false;
			faceIconInstance.GetComponent<UISprite>().alpha = 1;
			iconCount.SetActive(false);
		}else if(face == GuardFaceIcon.question){
			faceIconInstance.GetComponent<UISprite>().spriteName = "question_mark";
			faceIconInstance.GetComponent<TweenAlpha>().enabled = false;
			faceIconInstance.GetComponent<UISprite>().alpha = 1;
			iconCount.SetActive(false);
			if(!soundPlaying) delaySound = true;
		}
	}
	public void ActivateFaceUI(GuardFaceIcon face,int count){
		if(face == GuardFaceIcon.blind){
			faceIconInstance.GetComponent<UISprite>().spriteName = "blind";
			faceIconInstance.GetComponent<TweenAlpha>().PlayForward();
			iconCount.GetComponent<UILabel>().text = count.ToString();
			iconCount.SetActive(true);
		}else if(face == GuardFaceIcon.exclamation){
			faceIconInstance.GetComponent<UISprite>().spriteName = "exclamation";
			faceIconInstance.GetComponent<TweenAlpha>().PlayForward();
			iconCount.SetActive(false);
		}
	}

	/// <summary>
	/// Returns the live list, which the next GetTargetInSight clears and refills.
	/// </summary>
	public IList GetVisionList(){
		return collideCollection;
	}
	/// <summary>
	/// Ignored while already asleep. GetComponent returns one BehaviorTree, which need not be
	/// GuardAIManager's current tree.
	/// </summary>
	public void GotStunned(){
		if(!sleep){
			sound.PlaySound(sound.Clips[2],true);
			transform.GetComponent<BehaviorTree>().DisableBehavior();
			animStates.ChangeAnimStates(GuardAnimationStates.States.stand);
			mText.Add("Z...",Color.yellow,1.5f);
			ActivateFaceUI(GuardFaceIcon.happy);
			// The happy reset sets alpha to 1, so hiding the icon has to come after it.
			faceIconInstance.GetComponent<UISprite>().alpha = 0;
			sleep = true;
			GetComponent<GuardAIManager>().SetHurting(false);
		}
	}
	void Update(){
		if(sleep){
			sleepSeg += Time.deltaTime/sleepCounter;
			if(sleepSeg >= 1){
				sleepSeg = 0;
				sleepTime ++;
				mText.Add("Z...",Color.yellow,1f);
				// On waking, the sight is narrowed, the tree is re-enabled and the alert is
				// cancelled through the game manager.
				if(sleepTime >= maxSleepTime){
					audio.Stop();
					sleep = false;
					sleepTime = 0;
					ActivateFaceUI(GuardFaceIcon.happy);
					ChangeSightRange(false);
					transform.GetComponent<BehaviorTree>().EnableBehavior();
					CancelAlert();
				}
			}
		}

		// Question sound: Clips[3] plays after delayTime of 0.8 s, then a 3.5 s cooldown runs
		// during which ActivateFaceUI will not arm it again.
		if(delaySound){
			seg += Time.deltaTime/delayTime;
			if(seg >=1 ){
				delaySound = false;
				sound.PlaySound(sound.Clips[3],false);
				seg = 0;
				soundPlaying = true;
			}
		}
		if(soundPlaying){
			seg += Time.deltaTime/3.5f;
			if(seg >= 1){
				seg = 0;
				soundPlaying = false;
			}
		}
	}
}
