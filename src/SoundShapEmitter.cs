/*
 * Turns a projectile's impact into a sound ripple and then fades the projectile out. Any hit
 * outside layer 26 spawns soundPrefab at the projectile's position: a lamp bulb breaks its lamp
 * with a glass sound, a layer 11 object is stunned with a smaller rock sound, and anything else
 * gets a full-size rock sound.
 */
using UnityEngine;

public class SoundShapEmitter : MonoBehaviour {
    public GameObject soundPrefab;
    public float SoundSize = 5.0f;

    void Start() {
    }

    void OnCollisionEnter(Collision collision) {
        if (collision.gameObject.layer != 26) {
            GameObject sound = Instantiate(soundPrefab, transform.position, Quaternion.identity) as GameObject;
            if (collision.transform.tag == "lamp_bulb") {
                sound.GetComponentInChildren<SoundReachOut>().StartReachOut(SoundSize, SFXItems.glass);
                collision.transform.parent.GetComponent<LampFSM>().LampBroken_Enter();
                sound.GetComponentInChildren<SoundReachOut>().SoundSource = collision.transform.parent;
            }
            else if (collision.gameObject.layer == 11) {
                // Layer 11 hits use SoundSize/2.5, e.g. 5 becomes 2, and record this projectile as
                // the source.
                sound.GetComponentInChildren<SoundReachOut>().StartReachOut((SoundSize / 2.5f), SFXItems.rock);
                collision.gameObject.GetComponent<GuardLightDetection>().GotStunned();
                sound.GetComponentInChildren<SoundReachOut>().SoundSource = this.transform;
            }
            else {
                sound.GetComponentInChildren<SoundReachOut>().StartReachOut(SoundSize, SFXItems.rock);
                sound.GetComponentInChildren<SoundReachOut>().SoundSource = collision.transform;
            }

            // Disabling the collider stops later impacts from spawning more ripples; a layer 26
            // hit leaves it on but still starts the fade.
            collider.enabled = false;
        }
        GetComponent<WaitToDestroy>().StartToFade();
    }

	// Update is called once per frame
	void Update () {
	
	}
}
