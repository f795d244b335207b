/*
 * Plays clips on this object's AudioSource and can fade the current one out.
 */
using UnityEngine;

public class SoundClipManager : MonoBehaviour {
	public AudioClip[] Clips;
	public float FadeTime = 1.0f;

	private float volume = 1.0f;
	private bool fading;

	/// <summary>
	/// The AudioSource's starting volume becomes the base level that every play and finished fade
	/// returns to.
	/// </summary>
	void Start () {
		volume = audio.volume;
	}

	public void PlaySound(AudioClip clip, bool loop) {
		fading = false;
		audio.clip = clip;
		audio.loop = loop;
		audio.volume = volume;
		audio.Play();
	}

	public void FadeSound() {
		fading = true;
	}

	void Update () {
		if (fading) {
			// Linear fade from the base volume to zero in FadeTime seconds; the volume is then
			// restored for the next PlaySound.
			audio.volume -= volume * Time.deltaTime / FadeTime;
			if (audio.volume <= 0) {
				audio.Stop();
				audio.volume = volume;
				fading = false;
			}
		}
	}
}
