/*
 * Turns microphone loudness into sound circles around the main character. Each frame Update finds
 * the character and the mic_item button if they are missing. While the item is usable, MicListener
 * mutes other audio on first use, reads the loudness and launches a circle when it is loud enough.
 * Each launch starts a 4-second cooldown coroutine that unmutes audio, fills the button and, at
 * the end, re-enables it for another round.
 */
using UnityEngine;
using System.Collections;

public class MicSoundCircle : MonoBehaviour {
	public const float MinSoundSize = 1.0f;
	public bool UseMicListener;

	public GameObject SoundPrefab;
	public Transform Mic_Item;
	private GameObject soundCircleInstance;
	private Transform MainCharacter;
	private GamePlayManager gm;
	private MicControlC mic;
	private float micRecieverCD = 4f;
	private bool cooling;
	private bool firstAct = true;
	private bool allAudiOn = true;

	// Use this for initialization
	void Start () {
		gm = GameObject.Find("GameManager").GetComponent<GamePlayManager>();
		mic = GetComponent<MicControlC>();
		if(!UseMicListener){
			mic.micControl = MicControlC.micActivation.None;
		}
	}

	IEnumerator ProcessUICoolDown(float cdTime){
		float t = 0.0f;

		Mic_Item.GetComponent<UISprite>().fillAmount = 0;
		Mic_Item.GetComponent<GUINotififcation>().ResetLastHit();
		Mic_Item.GetComponent<ItemUIFS>().Enter_CoolDowning();
		Mic_Item.GetComponent<ItemUIFS>().SetButtonEnable();
		SetAllQuiet(false);
		while (t < 1.0f) {
			t += Time.deltaTime / cdTime;
			Mic_Item.GetComponent<UISprite>().fillAmount = t;
			yield return null;
		}
		// The button and firstAct are restored only if cooling is still set, so the next use mutes
		// the other audio again.
		if(t >= 1.0f && cooling){
			Mic_Item.GetComponent<ItemUIFS>().Leave_CoolDowning();
			Mic_Item.GetComponent<UIButton>().isEnabled = true;
			firstAct = true;
			cooling = false;
		}
	}

	float GetSoundSize(){
		// Size is loudness divided by 10: loudness 25 gives 2.5, loudness 5 gives 0.5, which is
		// under MinSoundSize and returns 0, and loudness 150 is clamped to 10.
		float size = mic.loudness / 10;
		if(size >= MinSoundSize){
			size = Mathf.Clamp(size, MinSoundSize, 10.0f);
		}
		else{
			size = 0;
		}
		return size;
	}

	void LunchSoundCircle(float size){
		if(MainCharacter != null){
			soundCircleInstance = Instantiate(SoundPrefab, MainCharacter.position, Quaternion.identity) as GameObject;
			soundCircleInstance.GetComponentInChildren<SoundReachOut>().StartReachOut(size, SFXItems.none);
			soundCircleInstance.GetComponentInChildren<SoundReachOut>().SoundSource = MainCharacter;

			StartCoroutine(ProcessUICoolDown(micRecieverCD));
			cooling = true;
		}
	}

	void SetAllQuiet(bool on){
		AudioSource[] audios = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
		foreach(AudioSource oneAudio in audios){
			if(on){
				// This object's own AudioSource is never muted.
				if(oneAudio != audio)
					oneAudio.mute = true;
			}
			else{
				if(oneAudio != audio)
					oneAudio.mute = false;
			}
		}
		allAudiOn = !on;
	}
	void MicListener(){
		if(UseMicListener && !Mic_Item.GetComponent<ItemUIFS>().FuncDisable && Mic_Item.GetComponent<UIButton>().isEnabled){
			if(firstAct){
				SetAllQuiet(true);
				firstAct = false;
			}
			mic.micControl = MicControlC.micActivation.ConstantSpeak;
			float size = GetSoundSize();
			if(size > 0)
				LunchSoundCircle(size);
			
		}
	}
	// Update is called once per frame
	void Update () {
		if(MainCharacter == null){
			MainCharacter = gm.MainCharacter;
		}

		if(Mic_Item == null){
			Mic_Item = GameObject.Find("mic_item").transform;
			if(!UseMicListener)
				Mic_Item.GetComponent<UIButton>().isEnabled = false;
		}

		MicListener();

		// Restores sound if the item's function is disabled while everything is muted.
		if(Mic_Item.GetComponent<ItemUIFS>().FuncDisable && !allAudiOn){
			SetAllQuiet(false);
		}
	}
}
