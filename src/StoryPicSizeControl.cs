using UnityEngine;

public class StoryPicSizeControl : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Top and bottom anchors are pinned to the target's top and bottom so the picture
		// stretches to fill vertically.
		gameObject.GetComponent<UISprite>().topAnchor.Set(1,0);
		gameObject.GetComponent<UISprite>().bottomAnchor.Set(0,0);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
