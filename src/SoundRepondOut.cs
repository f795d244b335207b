/*
 * Shows a growing shape that fades away and then destroys itself. StartReachOut scales the object
 * from zero to size over reach_speed seconds, after which FadeOut lowers the material alpha from
 * its starting value to zero over fadeOutTime.
 */
using UnityEngine;
using System.Collections;

public class SoundRepondOut : MonoBehaviour {

    private float reach_size;
    public float reach_speed = 0.1f;
    public float fadeOutTime = 0.5f;
    public AudioClip pond;

    Color originalColor;
    float origialAlpha;
    bool reached;
    bool faded;

    // Use this for initialization
    void Start() {
        originalColor = transform.renderer.material.color;
        origialAlpha = originalColor.a;
    }

    public void StartReachOut(float size) {
        StartCoroutine(ReachOut(size, fadeOutTime));
    }

    IEnumerator ReachOut(float size, float fade) {
        float realSize;
        realSize = 0.0f;
        float t = 0;
        Vector3 toSize = new Vector3(size, size, size);

        while (t < 1) {
            // With reach_speed 0.1 the growth takes about 0.1 s, roughly six frames at 60 fps.
            t += Time.deltaTime / reach_speed;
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
            realAlpha = Mathf.Lerp(origialAlpha, 0.0f, t);
            transform.renderer.material.color = new Color(originalColor.r, originalColor.g, originalColor.b, realAlpha);
            yield return null;
        }
        // The destroyed object is this one, so no parent container is needed.
        if (t >= 1 && faded == false) {
            faded = true;
            Destroy(gameObject);
            yield break;
        }

    }

    // Update is called once per frame
    void Update() {

    }
}
