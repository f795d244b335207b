using UnityEngine;

public class ModeInfo : MonoBehaviour {
	public GameMode GMode;

	// Carries the chosen mode into the stage scene.
	void Awake () {
		DontDestroyOnLoad(gameObject);
	}
}
