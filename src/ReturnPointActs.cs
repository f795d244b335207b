/*
 * Runs the return point that grants the win. Its animation plays while the fellow count equals
 * Allies plus one and nobody is hurting. While it plays and a collider on layer 25 or 10 is
 * inside, a lock icon fills over fillTime seconds; then WonStates is called and the icon
 * destroyed.
 */
using UnityEngine;

public class ReturnPointActs : MonoBehaviour {
	
	public GameObject LockPrefab;
	public Transform UIAnchor;
	
	private bool beEntered;
	/// <summary>
	/// Counts layer 25 and 10 colliders currently inside.
	/// </summary>
	private int inside;
	private GameObject lockInstance;
	private GameMechanism gm;
	private GamePlayManager gpm;
	private float fillTime = 2f;
	private float t;
	protected bool paused;
	// Use this for initialization
	void Start () 
	{
		gm = GameObject.Find("GameManager").GetComponent<GameMechanism>();
		gpm = GameObject.Find("GameManager").GetComponent<GamePlayManager>();
		
		// The icon is created once, hidden, and shown only while progress runs.
		lockInstance = NGUITools.AddChild(GameObject.Find("Main_Panel").gameObject, LockPrefab);
		lockInstance.layer = 8;
		lockInstance.GetComponent<UIFollowTarget>().uiCamera = GameObject.Find("UI_Camera").camera;
		lockInstance.GetComponent<UIFollowTarget>().gameCamera = Camera.main;
		lockInstance.GetComponent<UIFollowTarget>().target = this.UIAnchor;
		lockInstance.SetActive(false);
	}
	
	void OnPauseGame()
	{
		paused = true;
		// Stopping the animation also halts progress, since GetWinning requires it to be playing.
		this.animation.Stop();
	}
	
	void OnResumeGame()
	{
		paused = false;
	}
	
	void OnTriggerEnter(Collider self)
	{
		// Only layers 25 and 10 count as entering and leaving; beEntered clears once the last of
		// them has left.
		if(self.gameObject.layer == 25||self.gameObject.layer==10 )
		{
			beEntered = true;
			++inside;
		}
	}
	
	void OnTriggerStay(Collider self)
	{	
		if(self.gameObject.layer == 25||self.gameObject.layer==10 )
		{
			// Reasserts presence every frame, even while inside is zero.
			beEntered = true;
		}
	}
	
	void OnTriggerExit(Collider self)
	{
		if(self.gameObject.layer == 25||self.gameObject.layer==10 )
		{
			beEntered = --inside > 0;
		}
	}

	void GetWinning()
	{
		if(this.animation.isPlaying&&!paused)
		{
			if(beEntered && lockInstance!=null)
			{
				lockInstance.SetActive(true);
				// With fillTime 2, t reaches 1 after two seconds.
				t += Time.deltaTime / fillTime;
				lockInstance.transform.GetChild(0).GetComponent<UISprite>().fillAmount = t;
					
				if(t >= 1)
				{	
					// After Destroy the icon compares equal to null, so WonStates is not reached
					// again.
					gm.WonStates();
					Destroy(lockInstance);
				}
			}
			else
			{
				if(lockInstance!=null)
				{
					lockInstance.SetActive(false);
				}
				t = 0f;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(gm && !paused)
		{
			// Checked every frame; failing it stops the animation and resets the fill, visibility
			// and t.
			if(gm.FellowCount()== gm.Allies.Length+1 && !gpm.AnyHurting())
			{
				this.animation.Play();
			}
			else
			{
				this.animation.Stop();
				if(lockInstance!=null)
				{
				lockInstance.transform.GetChild(0).GetComponent<UISprite>().fillAmount = 0f;
				lockInstance.SetActive(false);
				}
				t = 0f;
			}
		}
		
		this.GetWinning();
	}
}
