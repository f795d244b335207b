using UnityEngine;

public class SoundDetector : MonoBehaviour {
	private bool heard;
	private Vector3 heardPos;

	// A sound ring reaching this object is heard unless this object made it; it came from the ring's source if it has one.
	void OnTriggerEnter(Collider other) {
		SoundReachOut ring = other.GetComponent<SoundReachOut>();
		if (enabled && ring != null && ring.SoundSource != transform) {
			heard = true;
			heardPos = ring.SoundSource != null ? ring.SoundSource.position : ring.transform.position;
		}
	}

	public bool IsHeardSomthing() {
		bool result = heard;
		heard = false;
		return result;
	}

	public Vector3 HeardPos() {
		return heardPos;
	}
}
