/*
 * Hides the first three children on Start. ShowBadge then reveals the leading children, as many as
 * GetBadgets returns, and replays their fade-in; that count must not exceed the child count.
 */
using UnityEngine;

public class LevelBadgeDisplay : MonoBehaviour {

	private GamePlayManager gpm;

	// Use this for initialization
	void Start () {
		gpm = GameObject.Find("GameManager").GetComponent<GamePlayManager>();
		
		for(int count=0; count<3; count++){
			transform.GetChild(count).gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void ShowBadge(){
		
		int badge = gpm.GetBadgets();
		
		for(int count=0; count<badge; count++){
			transform.GetChild(count).gameObject.SetActive(true);
			transform.GetChild(count).GetComponent<TweenAlpha>().ResetToBeginning();
			transform.GetChild(count).GetComponent<TweenAlpha>().PlayForward();
		}
		
	}

}
