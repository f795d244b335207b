/*
 * Runs a hinged door, with an optional second leaf, that characters open by walking into its
 * trigger. Unlocked doors swing open on entry and close on exit. Locked doors show a progress icon
 * over Anchor that fills while the hero holds the key button with a key in stock, or while a guard
 * stands inside. Update samples the press into keyDown each frame, and OnTriggerStay reads it to
 * advance seg; a full seg unlocks and opens the door. sState moves through opening, opened,
 * closing and closed across OpenTheDoor, CloseTheDoor and MakeNoise, which spawn sound spheres
 * credited to whoever last touched the door.
 */
using UnityEngine;

public class OpenDoors : MonoBehaviour {

	/// <summary>
	/// While true, entering the trigger shows the lock icon instead of opening. It is cleared when
	/// unlock progress completes, and PrisonStore sets it back to true.
	/// </summary>
	public bool Locked = true;
	public Transform Door; // the door that going to be opened
	public Transform Door2; // the second door that going to be opened
	/// <summary>
	/// With ShowArc its texture is mirrored on every open and close; without it, the arc is visible
	/// only while the door stands open.
	/// </summary>
	public Transform Arc;
	public Transform Arc2;
	public Transform LockIcon;
	public Transform GuardLockIcon;
	public Transform Anchor;
	public Transform DoorCollider;
	public Transform Door2Collider;
	/// <summary>
	/// Sliding doors skip the rotation tweens, and their triggers only record who touched the door.
	/// </summary>
	public bool SlidingDoor;
	public bool ShowArc;
	/// <summary>
	/// Keeps guards (tag guards or lamp_guards) from seeing the lock icon or unlocking this door.
	/// </summary>
	public bool NotForGuards;
	public GameObject SoundSpherePrefab;

	/// <summary>
	/// Declared big &lt; small &lt; none; ShowUpLockIcon relies on this order to let the hero's big
	/// icon replace a guard's small one.
	/// </summary>
	private LockIconSize lockState = LockIconSize.none;
	/// <summary>
	/// OpenTheDoor sets opening and CloseTheDoor sets closing; MakeNoise later turns these into
	/// opened and closed.
	/// </summary>
	public SlidingDoorState sState;
	public Transform[] LockFX;
	/// <summary>
	/// Becomes the SoundSource of spawned sound spheres, and is exposed through GetWhoOpenDoor.
	/// </summary>
	private Transform whoOpenDoor;
	private GameObject LockIconInstance;
	/// <summary>
	/// Seconds of holding, or of guard presence, needed to fill the icon: seg gains deltaTime/2 per
	/// frame, so at 60 fps it reaches 1 after about 120 frames.
	/// </summary>
	private float openTime = 2f;
	/// <summary>
	/// Stops OnTriggerEnter and OnTriggerStay from reopening an already open door every frame.
	/// </summary>
	private bool opened;
	private GamePlayManager gm;
	private GameItemManager gim;
	/// <summary>
	/// Unlock progress from 0 to 1, shared by the hero and guards and reset to 0 on release or
	/// completion.
	/// </summary>
	private float seg;
	private bool keyDown;
	/// <summary>
	/// Only freezes the locked branch of OnTriggerStay; an unlocked door still opens while paused.
	/// </summary>
	protected bool paused;
	
	/// <summary>
	/// gm and gim must be found here, before Start and the trigger callbacks use them, so objects
	/// named GameManager and GameItems must exist in the scene.
	/// </summary>
	void Awake()
	{
		gm = GameObject.Find("GameManager").GetComponent<GamePlayManager>();
		gim = GameObject.Find("GameItems").GetComponent<GameItemManager>();
	}
	// Use this for initialization
	void Start () {
		// Doors that begin unlocked hide their lock effects at once; Update keeps them hidden
		// after a later unlock.
		if(!Locked)
		{
			foreach(Transform FX in LockFX)
			{
				FX.gameObject.SetActive(false);
			}
		}
		Arc.gameObject.SetActive(ShowArc);
		if(Arc2)
		{
			Arc2.gameObject.SetActive(ShowArc);
		}
	}
	
	public void OpenTheDoor()
	{
		if(!Locked)
		{
			if(!SlidingDoor)
			{
				Door.GetComponent<TweenRotation>().PlayForward();
				// open door noise 
				OpenDoorNoise();
				sState = SlidingDoorState.opening;
				if(Door2)
				{
					Door2.GetComponent<TweenRotation>().PlayForward();
					// Door2Collider is switched off with the second leaf, while DoorCollider is
					// left as it is.
					Door2Collider.collider.enabled = false;
				}
			}
			
			// Negating the texture's y scale mirrors the arc: (1, 1) becomes (1, -1) on open and
			// back to (1, 1) on close, so opens and closes must alternate to stay in step.
			if(ShowArc)
			{
				Vector2 Scale = Arc.renderer.material.GetTextureScale("_MainTex");
				Arc.renderer.material.SetTextureScale("_MainTex", new Vector2(Scale.x, Scale.y * -1.0f));
			}
			else
			{
				Arc.gameObject.SetActive(true);
				if(Arc2)
				{
					Arc2.gameObject.SetActive(true);
				}
			}
			
			opened = true;
		}
	}
	
	/// <summary>
	/// Does not check Locked. No sound plays here; the close noise comes later, when MakeNoise sees
	/// the closing state.
	/// </summary>
	public void CloseTheDoor()
	{
		if(!SlidingDoor)
		{
			Door.GetComponent<TweenRotation>().PlayReverse();
			sState = SlidingDoorState.closing;
			if(Door2)
			{
				Door2.GetComponent<TweenRotation>().PlayReverse();
				Door2Collider.collider.enabled = true;
			}
		}
		
		if(ShowArc)
		{
			Vector2 Scale = Arc.renderer.material.GetTextureScale("_MainTex");
			Arc.renderer.material.SetTextureScale("_MainTex", new Vector2(Scale.x, Scale.y * -1.0f));
		}
		else
		{
			Arc.gameObject.SetActive(false);
			if(Arc2)
			{
				Arc2.gameObject.SetActive(false);
			}
		}
		
		opened = false;
	}
	
	void OnPauseGame()
	{
		paused = true;
	}
	
	void OnResumeGame()
	{
		paused = false;
	}
	
	/// <summary>
	/// A size of none leaves iconPrefab null; that size is only passed with on false.
	/// </summary>
	private void ShowUpLockIcon(bool on, LockIconSize iconSize)
	{
		GameObject iconPrefab = null;
		if(iconSize == LockIconSize.big)
		{
			iconPrefab = LockIcon.gameObject;
		}
		else if(iconSize == LockIconSize.small)
		{
			iconPrefab = GuardLockIcon.gameObject;
		}
		
		if(on)
		{
			if(LockIconInstance==null)
			{
				LockIconInstance = NGUITools.AddChild(GameObject.Find("Main_Panel").gameObject, iconPrefab);
				LockIconInstance.layer = 8;
			
				LockIconInstance.GetComponent<UIFollowTarget>().uiCamera = GameObject.Find("UI_Camera").camera;
				LockIconInstance.GetComponent<UIFollowTarget>().gameCamera = Camera.main;
				LockIconInstance.GetComponent<UIFollowTarget>().target = Anchor;
				
				gm.IngState = CurrentEvent.OpenDoor;
				
				// The tutorial hint is kept only for the hero's big icon while the tutorial runs
				// and at least one key is held; otherwise the hint child is destroyed.
				if(gim.Tutorial && gim.ItemCollection[GameItems.key] > 0 && iconSize == LockIconSize.big)
				{
					LockIconInstance.transform.FindChild("hint").gameObject.SetActive(true);
					LockIconInstance.transform.FindChild("hint").GetComponent<TweenAlpha>().Play();
				}
				else if(LockIconInstance.transform.FindChild("hint") != null)
				{
					Destroy(LockIconInstance.transform.FindChild("hint").gameObject);
				}
				lockState = iconSize;
			}
			else if(lockState > iconSize)
			{
				Destroy(LockIconInstance);
				LockIconInstance = null;
				LockIconInstance = NGUITools.AddChild(GameObject.Find("Main_Panel").gameObject, iconPrefab);
				LockIconInstance.layer = 8;
			
				LockIconInstance.GetComponent<UIFollowTarget>().uiCamera = GameObject.Find("UI_Camera").camera;
				LockIconInstance.GetComponent<UIFollowTarget>().gameCamera = Camera.main;
				LockIconInstance.GetComponent<UIFollowTarget>().target = Anchor;
				
				gm.IngState = CurrentEvent.OpenDoor;
				lockState = iconSize;
			}
		}
		else
		{
			
			// Removal ignores iconSize and resets lockState, so the next request always creates a
			// fresh icon.
			if(LockIconInstance!=null)
			{
					if(LockIconInstance.GetComponent<GUINotififcation>()!=null)
					{
						LockIconInstance.GetComponent<GUINotififcation>().ResetLastHit();
					}
					
					Destroy(LockIconInstance);
					LockIconInstance = null;
					lockState = LockIconSize.none;
			}
		}
	}

	/// <summary>
	/// On a locked door the hero gets the big icon and the unlock hint, guards get the small one,
	/// and other colliders are ignored. On an unlocked, closed door any collider opens it.
	/// </summary>
	void OnTriggerEnter(Collider self)
	{
		if(!SlidingDoor)
		{
			if(Locked)
			{
				if(self.transform == gm.MainCharacter)
				{
					ShowUpLockIcon(true, LockIconSize.big);
					gim.SetUnlockDoorHint(this.transform);
				}
				else if (self.gameObject.tag == "guards" || self.gameObject.tag=="lamp_guards")
				{
					if(!NotForGuards)
					{
						ShowUpLockIcon(true, LockIconSize.small);
					}
				}
			}
			else if(!opened)
			{
				whoOpenDoor = self.transform;
				this.OpenTheDoor();
				if(self.transform == gm.GetMainCharacter())
				{
					// Registers the door's parent, not this trigger, as the hero's current door.
					gm.GetMainCharacter().GetComponent<DoorDetector>().CurrentDoor = this.transform.parent;
				}
			}
		}
		else
		{
			whoOpenDoor = self.transform;
		}
	}
	

	/// <summary>
	/// Finishes a swing. A closing door becomes closed and spawns a sound sphere at Anchor, passing
	/// 3.5 with the close_door effect; an opening door becomes opened silently.
	/// </summary>
	public void MakeNoise()
	{
		if(sState == SlidingDoorState.closing)
		{
			GameObject soundObj = Instantiate(SoundSpherePrefab, Anchor.position, Quaternion.identity) as GameObject;
			soundObj.GetComponentInChildren<SoundReachOut>().StartReachOut(3.5f, SFXItems.close_door);
			// Returning to closed is what lets the next OpenDoorNoise fire.
			sState = SlidingDoorState.closed;
			if(whoOpenDoor!=null)
			{
				soundObj.GetComponentInChildren<SoundReachOut>().SoundSource = whoOpenDoor;
			}
		}
		else
		{
			if(sState == SlidingDoorState.opening)
			{
				sState = SlidingDoorState.opened;
			}
		}
	}
	
	void OpenDoorNoise()
	{
		if(sState == SlidingDoorState.closed)
		{
			GameObject soundObj = Instantiate(SoundSpherePrefab, Anchor.position, Quaternion.identity) as GameObject;
			soundObj.GetComponentInChildren<SoundReachOut>().StartReachOut(3.5f, SFXItems.open_door);
			if(whoOpenDoor!=null)
			{
				soundObj.GetComponentInChildren<SoundReachOut>().SoundSource = whoOpenDoor;
			}
		}
	}
	
	void OnTriggerStay(Collider self)
	{
		gm = GameObject.Find("GameManager").GetComponent<GamePlayManager>();
		if(!SlidingDoor)
		{
			// The lock checks only run while Locked is true and play is not paused.
			if(Locked && !paused)
			{
				// unlocking
				if(self.transform == gm.MainCharacter)
				{
					// Runs every frame; with a same-size icon already present it changes nothing,
					// and it upgrades a guard's small icon to the hero's big one.
					ShowUpLockIcon(true, LockIconSize.big);

					// Progress needs the OpenDoor gameplay state, which ShowUpLockIcon sets, and
					// at least one key.
					if(LockIconInstance!=null  
						&& gm.IngState == CurrentEvent.OpenDoor
						&& gim.ItemCollection[GameItems.key] > 0)
					{
						if(keyDown)
						{
							// Halts the hero's current path while the key is held.
							if(gm.GetMainCharacter().GetComponent<NavMeshAgent>().hasPath)
							{
								gm.GetMainCharacter().GetComponent<NavMeshAgent>().Stop();
							}
							
							seg += Time.deltaTime/openTime;
							LockIconInstance.transform.GetChild(0).GetComponent<UISprite>().fillAmount = seg;	
							LockIconInstance.transform.GetChild(1).GetComponent<UISprite>().fillAmount = seg;	
							
							// The icon is destroyed and seg reset before the door opens.
							// whoOpenDoor is set before OpenTheDoor so the open noise is credited
							// to the hero; one key is spent last.
							if(seg >= 1)
							{	
								if(LockIconInstance!=null)
								{
									Destroy(LockIconInstance);
									LockIconInstance = null;
								}
								seg = 0f;
								gim.CloseUnlockingProcess(GameItems.key);
								Locked = false;
								whoOpenDoor = self.transform;
								this.OpenTheDoor();
								gim.UseItem(GameItems.key, 1);
							}
						}
						else
						{
							seg = 0f;
							LockIconInstance.transform.GetChild(0).GetComponent<UISprite>().fillAmount = seg;
							// The released-key branch checks childCount before resetting the
							// second fill sprite.
							if(LockIconInstance.transform.childCount > 1)
							{
								LockIconInstance.transform.GetChild(1).GetComponent<UISprite>().fillAmount = seg;	
							}
						}
					}
					
				}
				else if (self.gameObject.tag == "guards"|| self.gameObject.tag=="lamp_guards")
				{
					if(!NotForGuards)
					{
						// Guards need no key and fill only the first sprite, sharing seg with the
						// hero.
						ShowUpLockIcon(true, LockIconSize.small); 
						if(LockIconInstance!=null)
						{
							seg += Time.deltaTime/openTime;
							LockIconInstance.transform.GetChild(0).GetComponent<UISprite>().fillAmount = seg;	
				
							if(seg >= 1)
							{	
								if(LockIconInstance!=null)
								{
									Destroy(LockIconInstance);
									LockIconInstance = null;
								}
								seg = 0f;
								Locked = false;
								whoOpenDoor = self.transform;
								this.OpenTheDoor();
							}
						}
						else
						{
							seg = 0f;
							LockIconInstance.transform.GetChild(0).GetComponent<UISprite>().fillAmount = seg;	
						}
					}
				}
			}
			else if(!opened)
			{
				whoOpenDoor = self.transform;
				this.OpenTheDoor();
			}
		}
		else
		{
			whoOpenDoor = self.transform;
		}
	}
	
	/// <summary>
	/// When the hero leaves a locked door, the current door and the unlocking process are cleared;
	/// any other leaver removes the icon whatever its size. Any exit then closes an open door, even
	/// if others remain inside.
	/// </summary>
	void OnTriggerExit(Collider self)
	{
		if(!SlidingDoor)
		{
			if(Locked)
			{
				if(self.transform == gm.MainCharacter)
				{
					gm.MainCharacter.GetComponent<DoorDetector>().CurrentDoor = null;
					gim.CloseUnlockingProcess(GameItems.key);
					
					this.ShowUpLockIcon(false, LockIconSize.big);
				}
				else
				{
					this.ShowUpLockIcon(false, LockIconSize.none);
				}
			}
			if(opened)
			{
				this.CloseTheDoor();
			}
		}
		else
		{
			// On sliding doors, a leaver on layer 11 is credited; otherwise the door itself
			// becomes the source.
			if(self.gameObject.layer==11)
			{
				whoOpenDoor = self.transform;
			}
			else{
				whoOpenDoor = this.transform;
			}
		}
	}
	
	public Transform GetWhoOpenDoor()
	{
		return whoOpenDoor;
	}
	/// <summary>
	/// Until someone touches the door again, new sound spheres get no SoundSource.
	/// </summary>
	public void resetWhoOpenDoor()
	{
		whoOpenDoor = null;
	}
	// Update is called once per frame
	void Update () 
	{
		// The hero's big icon can itself be pressed as well as the key item's button; otherwise
		// only the key button counts.
		if(LockIconInstance!=null && lockState == LockIconSize.big)
		{
			keyDown = gim.GetItemUI( GameItems.key).GetComponent<GUINotififcation>().GetPressState()
				|| LockIconInstance.GetComponent<GUINotififcation>().GetPressState();
		}
		else
		{
			keyDown = gim.GetItemUI( GameItems.key).GetComponent<GUINotififcation>().GetPressState();
		}
		
		// Keeps the lock effects hidden after an unlock by any path, including the one in
		// OnTriggerStay.
		if(!Locked)
		{
			foreach(Transform FX in LockFX)
			{
				if(FX.gameObject.activeSelf)
				{
					FX.gameObject.SetActive(false);
				}
			}
		}
	}
}
