/*
 * Runs a door controlled from outside. OpenThisDoor(true) opens an unlocked door, by rotating its
 * leaves or sliding it with TweenPosition; on a locked door it re-enables the colliders and shows
 * a lock icon over UIAnchor. After SetListeningKey, while gim.CurrentDoor is this door, a right
 * mouse or joystick button 0 press starts unlocking in Update. Holding for unlockingTime spends a
 * key and opens the door. Update also closes an open door after CloseDoorTime and removes the icon
 * after the same span.
 */
using UnityEngine;

public class OpenTheDoor : MonoBehaviour {
	
	public Transform Door; // the door that going to be opened
	public Transform Door2; // the second door that going to be opened
	public Transform Arc;
	public Transform Arc2;
	public Transform LockIcon;
	private GameObject LockIconInstance;
	/// <summary>
	/// Serves both timers: at 5 seconds, seg and ui_seg each gain deltaTime/5 per frame.
	/// </summary>
	public float CloseDoorTime = 5f;
	public Transform UIAnchor;
	public bool SlidingDoor;
	public bool ShowArc;
	public bool Open;
	public bool Locked;
	public Transform DoorCollider;
	public Transform Door2Collider;
	private GameItemManager gim;
	private GamePlayManager gm;
	private bool listeningKey;
	/// <summary>
	/// unlockSeg gains deltaTime/2 per frame, so a full unlock takes two seconds of holding.
	/// </summary>
	private float unlockingTime = 2f;
	private bool unlocking;
	private float seg;
	/// <summary>
	/// Accumulates while any icon exists and is reset only when it reaches 1.
	/// </summary>
	private float ui_seg;
	private float unlockSeg;
	// Use this for initialization
	void Start () 
	{
		gm = GameObject.Find("GameManager").GetComponent<GamePlayManager>();
		gim = GameObject.Find("GameItems").GetComponent<GameItemManager>();
		Arc.gameObject.SetActive(ShowArc);
		if(Arc2)
		{
			Arc2.gameObject.SetActive(ShowArc);
		}
	}
	
	public void OpenThisDoor(bool open)
	{
		if(open)
		{	
			if(!Locked)
			{
				if(!SlidingDoor)
				{
					Door.GetComponent<TweenRotation>().PlayForward();
					DoorCollider.collider.enabled = false;
					if(Door2)
					{
						Door2.GetComponent<TweenRotation>().PlayForward();
						Door2Collider.collider.enabled = false;
					}
				}
				else
				{
					Door.GetComponent<TweenPosition>().PlayForward();
				}
				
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
					
				Open = true;
			}
			else
			{
				// A locked door re-enables its colliders so the closed leaves block passage.
				DoorCollider.collider.enabled = true;
				
				// The icon is built once and only when a LockIcon prefab is assigned; the unlock
				// hint follows only when an icon exists.
				if(LockIcon && LockIconInstance == null)
				{
					LockIconInstance= NGUITools.AddChild(GameObject.Find("Main_Panel").gameObject, LockIcon.gameObject);
					LockIconInstance.layer = 8;
					UIFollowTarget ft = LockIconInstance.GetComponent<UIFollowTarget>();
					ft.target = this.UIAnchor;
					ft.gameCamera = Camera.main;
					ft.uiCamera = GameObject.Find("UI_Camera").camera;
				}
				
				if(Door2)
				{
					Door2Collider.collider.enabled = true;
				}
				
				if(LockIconInstance!=null)
				{
					gim.SetUnlockDoorHint(this.transform);
				}
			}
		}
		else
		{
			if(!SlidingDoor)
			{
				Door.GetComponent<TweenRotation>().PlayReverse();
				DoorCollider.collider.enabled = true;
				if(Door2)
				{
					Door2.GetComponent<TweenRotation>().PlayReverse();
					Door2Collider.collider.enabled = true;
				}
			}
			else
			{
				Door.GetComponent<TweenPosition>().PlayReverse();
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
			
			Open = false;
		}
	}
	
	public void SetListeningKey()
	{
		listeningKey = true;
		gm.IngState = CurrentEvent.OpenDoor;
	}
	/// <summary>
	/// Does nothing while unlocking is true, so the per-frame calls keep the progress icon alive;
	/// otherwise it also resets the gameplay state to Nothing.
	/// </summary>
	public void DestoryUI()
	{
		if(!unlocking && LockIconInstance != null)
		{
			DestroyObject(LockIconInstance);
			LockIconInstance = null;
			gim.CloseUnlockingProcess(GameItems.key);
			listeningKey = false;
			gm.IngState = CurrentEvent.Nothing;
		}
	}
	// Update is called once per frame
	void Update () 
	{
		if(Open)
		{
			seg += Time.deltaTime / CloseDoorTime;
			if(seg >= 1f)
			{
				seg = 0;
				this.OpenThisDoor(false);
				this.DestoryUI();
			}
		}
		if(this.LockIconInstance!=null)
		{
			ui_seg += Time.deltaTime / CloseDoorTime;
			if(ui_seg >= 1f)
			{
				ui_seg = 0;
				this.DestoryUI();
			}
		}
		
		// Every other door drops listening, progress and its icon each frame, so only the current
		// door reacts to input.
		if(gim.CurrentDoor == this.transform)
		{
			if(listeningKey)
			{
				if(gm.IngState == CurrentEvent.OpenDoor)
				{
					// Starting needs the OpenDoor state, but releasing the button always cancels
					// and zeroes the fill.
					if(Input.GetKeyDown(KeyCode.Joystick1Button0) || Input.GetKeyDown(KeyCode.Mouse1))
					{
						unlocking = true;
					}
				}	
				if(Input.GetKeyUp(KeyCode.Joystick1Button0) || Input.GetKeyUp(KeyCode.Mouse1))
				{
					unlocking = false;
					unlockSeg = 0f;
					LockIconInstance.transform.GetChild(0).GetComponent<UISprite>().fillAmount = 0;
				}
			}
		}
		else
		{
			listeningKey = false;
			unlocking = false;
			unlockSeg = 0f;
			this.DestoryUI();
		}
		
		
		if(unlocking)
		{
			unlockSeg += Time.deltaTime / unlockingTime;
			LockIconInstance.transform.GetChild(0).GetComponent<UISprite>().fillAmount = unlockSeg;
			
			// Flags are cleared before OpenThisDoor(true) so the unlocked branch runs. DestoryUI
			// then removes the icon because unlocking is already false.
			if(unlockSeg >= 1)
			{
				unlockSeg = 0f;
				unlocking = false;
				Locked = false;
				listeningKey = false;
				gim.UseItem(GameItems.key,1);
				this.OpenThisDoor(true);
				this.DestoryUI();
			}
		}
	}
}
