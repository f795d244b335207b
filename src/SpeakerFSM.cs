using UnityEngine;

public class SpeakerFSM : MonoBehaviour {
	public SpeakerState sState = SpeakerState.off;
	public float Duration = 10.0f;
	public float FadeTime = 2.0f;
	public Transform Switch;

	private GamePlayManager gm;
	private float seg;

	void Start () {
		if (GameObject.Find("GameManager")) {
			gm = GameObject.Find("GameManager").GetComponent<GamePlayManager>();
		}
	}

	// On: the siren sounds for Duration seconds and every guard is alerted.
	public void SwitchSiren(bool on) {
		if (on) {
			seg = 0;
			sState = SpeakerState.on;
			audio.loop = true;
			audio.volume = 1.0f;
			audio.Play();
			if (gm) {
				gm.ResetAlert();
				gm.Alert = AlertStatus.whole_alert;
			}
		}
		else if (sState == SpeakerState.on) {
			sState = SpeakerState.fading_out;
		}
	}

	void Update () {
		if (sState == SpeakerState.on) {
			seg += Time.deltaTime / Duration;
			if (seg >= 1) {
				seg = 0;
				sState = SpeakerState.fading_out;
			}
		}
		else if (sState == SpeakerState.fading_out) {
			audio.volume -= Time.deltaTime / FadeTime;
			if (audio.volume <= 0) {
				audio.Stop();
				sState = SpeakerState.off;
				// Lets the alert wind down once the guards have calmed.
				if (gm) {
					gm.CancelAlert();
				}
				// Like a sliding door's countdown, turns its lever back off for the next pull.
				if (Switch) {
					Switch.GetComponent<LampSwitchFSM>().Switch_Off_Enter();
				}
			}
		}
	}
}
