/*
 * Lets the hero pass a water gate. When this object's ItemGet is Ready and the hero enters, a lock
 * icon appears over Anchor and the gameplay state becomes OpenWaterGate. Holding the left mouse
 * button or joystick button 1 for openTime seconds inside the trigger moves every fellow to
 * MatchGate's x and z. Update stores the press in keyDown and clears showHint once the gate stops
 * being ready, which makes OnTriggerStay remove the icon.
 */
using UnityEngine;

public class OpenWaterGate : MonoBehaviour {
	
	public Transform LockIcon;
	public Transform Anchor;
	public Transform MatchGate;
	
	private GameObject LockIconInstance;
	private float openTime = 2f;
	private bool showHint;
	private GamePlayManager gm;
	private GameItemManager gim;
	private GameMechanism gmm;
	
	private float seg;
	private bool keyDown;
	private ItemGet iGet;
	private float delayTime = 0.5f;
	private float delaySeg;
	private bool startDelay;
	// Use this for initialization
	void Start () 
	{
		gm = GameObject.Find("GameManager").GetComponent<GamePlayManager>();
		gmm = GameObject.Find("GameManager").GetComponent<GameMechanism>();
		gim = GameObject.Find("GameItems").GetComponent<GameItemManager>();
		iGet = this.transform.GetComponent<ItemGet>();
	}

	void ShowUpLockIcon(bool on)
	{					
		if(on)
		{	
			// Nothing is shown unless gim.SetWaterGateHint accepts this gate.
			if(gim.SetWaterGateHint(this.transform))
			{
				if(LockIconInstance==null)
				{
					LockIconInstance = NGUITools.AddChild(GameObject.Find("Main_Panel").gameObject, LockIcon.gameObject);
					LockIconInstance.layer = 8;
				
					LockIconInstance.GetComponent<UIFollowTarget>().uiCamera = GameObject.Find("UI_Camera").camera;
					LockIconInstance.GetComponent<UIFollowTarget>().gameCamera = Camera.main;
					LockIconInstance.GetComponent<UIFollowTarget>().target = Anchor;
				}
			
				showHint = true;
				gm.IngState = CurrentEvent.OpenWaterGate;
			}

		}
		else
		{			
			// Hiding always closes the screwdriver unlocking process and resets the state, even
			// when no icon exists.
			if(LockIconInstance!=null)
			{
				Destroy(LockIconInstance);
				LockIconInstance = null;
			}
			
			gim.CloseUnlockingProcess(GameItems.screwdriver);
			showHint = false;
			gm.IngState = CurrentEvent.Nothing;
		}
	}

	void OnTriggerEnter(Collider self)
	{
		// while water gate is ready to open
		if(iGet.Ready)
		{
			if(self.transform == gm.MainCharacter)
			{
				ShowUpLockIcon(true);
			}
		}	
		else
		{
			// While the gate is not ready, any collider entering hides the hint.
			ShowUpLockIcon(false);
		}
	}
	
	void OnTriggerStay(Collider self)
	{
		if(showHint && self.transform == gm.MainCharacter)
		{
			if(keyDown)
			{			
				// With openTime 2, the fill reaches 1 after two seconds of holding.
				seg += Time.deltaTime/openTime;
				LockIconInstance.transform.GetChild(0).GetComponent<UISprite>().fillAmount = seg;	
				
				if(seg >= 1)
				{
					seg = 0f;
					// The hint is cleared before the fellows are moved.
					ShowUpLockIcon(false);
					GetIntoWaterGate();
				}
			}
			else
			{
				seg = 0f;
				LockIconInstance.transform.GetChild(0).GetComponent<UISprite>().fillAmount = seg;	
			}
		}
		else if(!showHint)
		{
			seg = 0f;
			if(LockIconInstance!=null)
			{
				LockIconInstance.transform.GetChild(0).GetComponent<UISprite>().fillAmount = seg;	
				DestroyObject(LockIconInstance);
				LockIconInstance = null;
			}
		}
	}
	
	void OnTriggerExit(Collider self)
	{
		if(self.transform == gm.MainCharacter)
		{
			ShowUpLockIcon(false);
		}
	}
	
	void GetIntoWaterGate()
	{
		float x, y, z;
		x = this.MatchGate.transform.position.x;
		// Height comes from the hero, so fellows land at the hero's level under the gate's x and
		// z.
		y = gm.MainCharacter.transform.position.y;
		z = this.MatchGate.transform.position.z;
		
		Vector3 nPos = new Vector3(x,y,z);
		
		foreach(Transform fellow in gmm.FellowList)
		{
			NavMeshAgent nAgent = fellow.GetComponent<NavMeshAgent>();
			nAgent.Stop();
			// The agent is disabled around the direct position write so it does not drive the
			// transform meanwhile; it comes back stopped.
			nAgent.updatePosition = false;
			nAgent.enabled = false;
			
			fellow.transform.position =nPos;
			
			nAgent.enabled = true;
			nAgent.Stop();
			nAgent.updatePosition = true;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// determine whether keydown
		if(gm.IngState==CurrentEvent.OpenWaterGate)
		{
			// A press only registers during OpenWaterGate, while a release clears keyDown in any
			// state.
			if(Input.GetKeyDown(KeyCode.Joystick1Button1) || Input.GetKeyDown(KeyCode.Mouse0))
			{
				keyDown = true;
			}
		}
		if(Input.GetKeyUp(KeyCode.Joystick1Button1) || Input.GetKeyUp(KeyCode.Mouse0))
		{
			keyDown = false;
		}

		if(!iGet.Ready)
		{
			showHint = false;
		}
	}
}
