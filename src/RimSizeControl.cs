/*
 * Enlarges this object's sprite once at start, by sizeTime (1.5), when a GHDataConnector object
 * exists and reports AndroidPhone; a 100x40 sprite becomes 150x60, rounded to whole units.
 */
using UnityEngine;

public class RimSizeControl : MonoBehaviour {

	// Use this for initialization
	private float sizeTime = 1.5f;
	void Start () {

		if(GameObject.Find ("GHDataConnector") && GameObject.Find ("GHDataConnector").GetComponent<GHDataConnector>().AndroidPhone){
			gameObject.GetComponent<UISprite> ().height = Mathf.RoundToInt (gameObject.GetComponent<UISprite> ().height*sizeTime);
			gameObject.GetComponent<UISprite> ().width  = Mathf.RoundToInt (gameObject.GetComponent<UISprite> ().width*sizeTime);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
