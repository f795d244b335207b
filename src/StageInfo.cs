using UnityEngine;

public class StageInfo : MonoBehaviour {
	public int StageNumber;

	// Carries the last played stage back to the selector scene.
	void Awake () {
		DontDestroyOnLoad(gameObject);
	}
}
