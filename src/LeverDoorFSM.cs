/*
 * Sliding door state machine that moves between closed, opening, opened and closing. OpenTheDoor
 * and CloseTheDoor start the door tween from a resting state, UpdateDoorState settles a moving
 * state, and while opened a countdown over OpenTime closes the door again through the linked
 * lever's Switch_Off_Enter. Each start and stop spawns a sound sphere credited to whoever opened
 * the door, or to the door itself.
 */
using UnityEngine;


public class LeverDoorFSM : MonoBehaviour {
	public Transform Door;
	public Transform Arc;
	public Transform Switch;
	public Transform Switch_B;
	public SlidingDoorState sState;
	public GameObject CountDownPrefab;
	public GameObject SoundSpherePrefab;
	public Transform UIAnchor;
	public OpenDoors oDoors;

	public float OpenTime = 5f;
	private float seg;
	private GameObject cdInstance;
	protected bool paused;

	// Use this for initialization
	void Start () {
	
	}


	void GenCDUI(){
		if(cdInstance == null){
			cdInstance = NGUITools.AddChild(GameObject.Find("Main_Panel"), CountDownPrefab);
			cdInstance.layer = 8;
			cdInstance.GetComponent<UIFollowTarget>().uiCamera = GameObject.Find("UI_Camera").camera;
			cdInstance.GetComponent<UIFollowTarget>().gameCamera = Camera.main;
			cdInstance.GetComponent<UIFollowTarget>().target = UIAnchor;
		}
		
	}
	void ClearCDUI(){
		if(cdInstance != null){
			Destroy(cdInstance);
			cdInstance = null;
		}
	}

	public void OpenTheDoor(){
		// Ignored unless fully closed, so repeated calls while the door moves have no effect.
		if(sState == SlidingDoorState.closed){
			Door.GetComponent<TweenPosition>().PlayForward();
			MakeNoise(true);
			// Negating the texture's V scale flips the arc, so (1,1) becomes (1,-1), and closing
			// flips it back.
			Vector2 UVreverse = Arc.renderer.material.GetTextureScale("_MainTex");
			Arc.renderer.material.SetTextureScale("_MainTex", new Vector2(UVreverse.x, UVreverse.y*-1.0f));
			sState = SlidingDoorState.opening;
			ClearCDUI();
		}
	}
	
	public void CloseTheDoor(){
		if(sState == SlidingDoorState.opened){
			Door.GetComponent<TweenPosition>().PlayReverse();
			MakeNoise(true);
			Vector2 UVreverse = Arc.renderer.material.GetTextureScale("_MainTex");
			Arc.renderer.material.SetTextureScale("_MainTex", new Vector2(UVreverse.x, UVreverse.y*-1.0f));
			sState = SlidingDoorState.closing;
			ClearCDUI();
		}
	}

	/// <summary>
	/// Opening becomes opened and starts the countdown from zero with its UI; closing becomes
	/// closed and forgets who opened the door.
	/// </summary>
	public void UpdateDoorState(){
		if(sState == SlidingDoorState.opening){
			MakeNoise(false);
			sState = SlidingDoorState.opened;
			seg = 0;
			GenCDUI();

		}
		else if(sState == SlidingDoorState.closing){
			MakeNoise(false);
			oDoors.resetWhoOpenDoor();
			sState = SlidingDoorState.closed;
		}
	}

	void MakeNoise(bool start){
		GameObject soundIns = Instantiate(SoundSpherePrefab, UIAnchor.position, Quaternion.identity) as GameObject;
		soundIns.name = "I'm from the sliding door";
		// The start sound carries the sliding_door effect, while the stop sound passes only the
		// size.
		if(start){
			soundIns.GetComponentInChildren<SoundReachOut>().StartReachOut(3.5f, SFXItems.sliding_door);
			if(oDoors.GetWhoOpenDoor())
				soundIns.GetComponentInChildren<SoundReachOut>().SoundSource = oDoors.GetWhoOpenDoor();
			else
				soundIns.GetComponentInChildren<SoundReachOut>().SoundSource = Door;
		}
		else{
			soundIns.GetComponentInChildren<SoundReachOut>().StartReachOut(3.5f);
			if(oDoors.GetWhoOpenDoor())
				soundIns.GetComponentInChildren<SoundReachOut>().SoundSource = oDoors.GetWhoOpenDoor();
			else
				soundIns.GetComponentInChildren<SoundReachOut>().SoundSource = Door;
		}
	}

	void OnPauseGame(){
		paused = true;
	}
	
	void OnResumeGame(){
		paused = false;
	}
	void DoorOpenedUpdate(){
		// Pausing freezes seg, so the countdown resumes where it stopped.
		if(!paused){
		seg += Time.deltaTime / OpenTime;
		// Shown count: with OpenTime 5, after 1 second seg is 0.2 and the label reads 4; at seg
		// 0.5, RoundToInt turns 2.5 into 2.
		int count = Mathf.RoundToInt(5 - 5*seg);
		if(cdInstance != null){
			cdInstance.transform.FindChild("fill").GetComponent<UISprite>().fillAmount = seg;
			cdInstance.transform.FindChild("count").GetComponent<UILabel>().text = count.ToString();
		}
		if(seg >= 1){
			// Closing goes through the lever, and through the optional second lever Switch_B, so
			// both show off; Switch_Off_Enter then calls CloseTheDoor.
			Switch.GetComponent<LampSwitchFSM>().Switch_Off_Enter();
			if(Switch_B)
				Switch_B.GetComponent<LampSwitchFSM>().Switch_Off_Enter();
			seg = 0;
			ClearCDUI();

		}
		}
	}
	// Update is called once per frame
	void Update () {
		switch(sState){
		case SlidingDoorState.closed:
			break;
			
		case SlidingDoorState.closing:
			break;
		case SlidingDoorState.opened:
			DoorOpenedUpdate();
			break;
		case SlidingDoorState.opening:
			break;
		default:
			break;
		}
	}
}
