/*
 * Destroys its object DestroyTime seconds after start, either at once or after a 2-second alpha
 * fade; with WaitCommand set, it waits until StartToFade is called.
 */
using UnityEngine;

public class WaitToDestroy : MonoBehaviour {

    public bool RightAway;
    public float DestroyTime = 3.0f;
    public bool WaitCommand;
    private float fadeTime = 2.0f;
    private float timeSeg;
    private float fadeSeg;

    private bool startFade;

    Color origin;

    // Use this for initialization
	void Start () {
        if (!RightAway) {
            // Only objects that fade need their starting colour.
            origin = renderer.material.color;
        }
	}

    public void StartToFade() {
        startFade = true;
    }
	
	// Update is called once per frame
	void Update () {

        if (!startFade && !WaitCommand) {
            // With DestroyTime 3, timeSeg reaches 1 after about 3 s.
            timeSeg += Time.deltaTime / DestroyTime;
            if (timeSeg >= 1.0f) {
                timeSeg = 0.0f;

                if (RightAway) {
                    Destroy(gameObject);
                }
                else {
                    startFade = true;
                }
            }
        }

        if (startFade) {
            fadeSeg += Time.deltaTime / fadeTime;
            float currentAlpha = Mathf.Lerp(origin.a, 0.0f, fadeSeg);
            // Alpha falls linearly from the captured value to 0 over fadeTime and is written
            // through the "_Color" shader property.
            renderer.material.SetColor("_Color", new Color(origin.r, origin.g, origin.b, currentAlpha));

            if (fadeSeg >= 1.0) {
                Destroy(gameObject);
                fadeSeg = 0.0f;
                startFade = false;
            }
        }

	}
}
