using UnityEngine;

public class StoryManager : MonoBehaviour {

	// Use this for initialization

	public GameObject[] Stories;
	private int storyIndex=0;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Each passage starts only after the one before finishes typing, one step per frame,
		// stopping at the last.
		if (storyIndex<Stories.Length-1) {
			if (Stories[storyIndex].GetComponent<TypewriterEffect>().Finished) {
				Stories[storyIndex+1].GetComponent<TypewriterEffect>().AutoStart = true;
				storyIndex++;
			}
		}
	}
}
