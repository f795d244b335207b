/*
 * Plays a sound effect and shows it as a shape that grows, then fades and destroys its parent
 * object. StartReachOut picks the clip and volume for the SFXItems value and starts ReachOut,
 * which scales the object from zero to size over reach_speed seconds. ReachOut then starts
 * FadeOut, which lowers the material alpha to zero and destroys the parent.
 */
using UnityEngine;
using System.Collections;

public class SoundReachOut : MonoBehaviour {

    private float reach_size;
    public float reach_speed = 0.1f;
    public float fadeOutTime = 0.8f;
    public Transform SoundSource;

    public AudioClip Step;
    public AudioClip Rock;
    public AudioClip OpenDoor;
    public AudioClip CloseDoor;
    public AudioClip GlassBroken;
    public AudioClip SlidingDoor;
    public AudioClip Lever;

    Color originalColor;
    float origialAlpha;
    bool reached;
    bool faded;
    /// <summary>
    /// Step volume is size/maxStep*0.75, e.g. size 1 gives 0.375 and size 2 gives 0.75.
    /// </summary>
    float maxStep = 2.0f;

    // Use this for initialization
	void Start () {
        originalColor = transform.renderer.material.color;
        origialAlpha = originalColor.a;
	}

    public void StartReachOut(float size, SFXItems sfx) {
        float fade = 0.0f;

        audio.clip = GetSFXItem(sfx);
        audio.loop = false;

        if (sfx == SFXItems.step) {
            audio.volume = (size / maxStep) * 0.75f;
        }
        else if (sfx == SFXItems.glass || sfx == SFXItems.rock) {
            audio.volume = 1.0f;
        }
        else {
            audio.volume = 0.7f;
        }

        // Sliding doors fade over 2 s; every other effect uses fadeOutTime.
        if (sfx == SFXItems.sliding_door) {
            fade = 2.0f;
        }
        else {
            fade = fadeOutTime;
        }

        StartCoroutine(ReachOut(size, fade));
        audio.Play();
        // Clearing reached after StartCoroutine is still in time, because ReachOut only reads it
        // after its scaling loop, at least one frame later.
        reached = false;
    }

    /// <summary>
    /// These overloads only animate the shape and leave the clip and volume untouched.
    /// </summary>
    public void StartReachOut(float size) {
        StartCoroutine(ReachOut(size, fadeOutTime));
        reached = false;
    }

    public void StartReachOut(float size, float fadeTime) {
        StartCoroutine(ReachOut(size, fadeTime));
        reached = false;
    }

    AudioClip GetSFXItem (SFXItems sfx) {
        switch(sfx) {
            case SFXItems.close_door:
                return CloseDoor;
            case SFXItems.open_door:
                return OpenDoor;
            case SFXItems.rock:
                return Rock;
            case SFXItems.step:
                return Step;
            case SFXItems.glass:
                return GlassBroken;
            case SFXItems.sliding_door:
                return SlidingDoor;
            case SFXItems.lever:
                return Lever;
            default:
                return null;
        }

    }

    IEnumerator ReachOut(float size, float fade) {
        float realSize;
        realSize = 0.0f;
        float t = 0;
        Vector3 toSize = new Vector3(size, size, size);

        while (t < 1) {
            t += Time.deltaTime / reach_speed;
            // Vector3.Slerp clamps t, so the last frame lands exactly on size even when t
            // overshoots 1.
            transform.localScale = Vector3.Slerp(Vector3.zero, toSize, t);
            yield return null;
        }
        if (t >= 1 && reached == false) {
            StartCoroutine(FadeOut(fade));
            reached = true;
            faded = false;
            yield break;
        }
    }

    IEnumerator FadeOut(float fadeTime) {
        float t = 0;
        float realAlpha = origialAlpha;
        

        while (t < 1) {
            t += Time.deltaTime / fadeTime;
            // Mathf.Lerp clamps t, so the last frame gives alpha 0 even when t overshoots 1.
            realAlpha = Mathf.Lerp(origialAlpha, 0.0f, t);
            transform.renderer.material.color = new Color(originalColor.r, originalColor.g, originalColor.b, realAlpha);
            yield return null;
        }
        if (t >= 1 && faded == false) {
            // The parent is destroyed, not this object, so the whole effect must sit under one
            // container.
            if (transform.parent.gameObject != null) {
                Destroy (transform.parent.gameObject);
            }
            faded = true;
            yield break;
        }
        
    }

	// Update is called once per frame
	void Update () {
	
	}

}
