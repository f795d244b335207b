/*
 * Reports whether this UI sprite is held down through GetPressState. It also sets LastUIHit on the
 * main character's CharacterClickController on each press and release. Start finds the game
 * manager and the controller, and Update picks up the main character once play begins if none was
 * assigned.
 */
using UnityEngine;

/*
 * Add an alpha animation to the first short tutorial.
*/
public class GUINotififcation : MonoBehaviour 
{
	// Give the gameobject value
	public Transform MainCharacter;
	
	private GamePlayManager gm;
	private CharacterClickController ccc;	
	private bool UIIsDown = false;
	private Color origin;
	protected bool paused;
	
	void Start () 
	{
		if(GameObject.Find("GameManager"))
        {
        	gm = GameObject.Find("GameManager").GetComponent<GamePlayManager>();
        }
        
        origin = GetComponent<UISprite>().color;
        
        if(MainCharacter != null)
        {
        	ccc = MainCharacter.GetComponent<CharacterClickController>();
        }
	}
	
	private void OnHover(bool isOver)
	{
		
	}
	
	private void OnPauseGame()
	{
		paused = true;
	}
	
	private void OnResumeGame()
	{
		paused = false;
	}
			
	private void OnPress(bool isDown)
	{
		
		if(isDown)
		{
			if(ccc)
			{
				ccc.LastUIHit = true;
			}
		}
		else
		{			
			if(ccc)
			{
				ccc.LastUIHit = false;
			}
		}
		
		// LastUIHit follows every press and release even while paused. Only UIIsDown is frozen,
		// keeping the value it had when the pause began.
		if(!paused)
		UIIsDown = isDown;
		
	}
	
	public void ResetLastHit()
	{
		if(ccc)
		{
			ccc.LastUIHit = false;
		}
	}
	
	
	/**
	 *
	 * Tell the character, what the state of button now
	 * 
	**/
	public bool GetPressState()
	{
		return UIIsDown;
	}
	/**
	 *
	 * Make buttons looks dark
	 * 
	**/
	public void SetHalfAlpha()
	{		
		// Only the button's default colour changes: it keeps the sprite's starting RGB, read in
		// Start, with alpha 0.5.
		GetComponent<UIButton>().defaultColor = new Color(origin.r, origin.g, origin.b, 0.5F);		
	}
	
	void Update () 
	{
		// Runs only until MainCharacter is set, so the lookup happens once.
		if(MainCharacter == null && gm != null && gm.CurrentGameState == GameState.Playing)
		{
			MainCharacter = gm.GetMainCharacter();
			ccc = MainCharacter.GetComponent<CharacterClickController>();
		}
	}
	
}
