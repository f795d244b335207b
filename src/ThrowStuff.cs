using UnityEngine;
using System.Collections;

public class ThrowStuff : MonoBehaviour {
	public GameObject ThrowablePrefab;
	public float FlightTime = 0.8f;
	public float ArcHeight = 1.0f;

	public void StartToThrow(Vector3 target) {
		GameObject stuff = Instantiate(ThrowablePrefab, transform.position, Quaternion.identity) as GameObject;
		StartCoroutine(Fly(stuff.transform, transform.position, target));
	}

	// Flies on an arc to the target; its SoundShapEmitter reacts to what it hits, which ends the flight.
	IEnumerator Fly(Transform stuff, Vector3 from, Vector3 to) {
		float t = 0;
		while (t < 1 && stuff && stuff.collider.enabled) {
			t = Mathf.Clamp(t + Time.deltaTime / FlightTime, 0, 1);
			stuff.position = Vector3.Lerp(from, to, t) + Vector3.up * (4 * ArcHeight * t * (1 - t));
			yield return null;
		}
	}
}
