/*
 * Pops floating text over a character and spawns smoke at its position; the text widget is built
 * on first use and reused after.
 */
using UnityEngine;

public class CharacterHud : MonoBehaviour {
	public GameObject HudTextPrefab;
	public Transform UIAnchor;
	public GameObject FartSmokePrefab;

	private HUDText mText;

	public void SayHey(string text) {
		if (mText == null) {
			// Found by name, so Main_Panel and UI_Camera must exist in the scene on the first
			// call.
			GameObject hudText = NGUITools.AddChild(GameObject.Find("Main_Panel"), HudTextPrefab);
			UIFollowTarget follower = hudText.AddComponent<UIFollowTarget>();
			follower.target = UIAnchor;
			follower.uiCamera = GameObject.Find("UI_Camera").camera;
			follower.gameCamera = Camera.main;
			mText = hudText.GetComponent<HUDText>();
		}
		mText.Add(text, Color.green, 1.5f);
	}

	/// <summary>
	/// Smoke is spawned without a parent, so it stays where the character was.
	/// </summary>
	public void Fart() {
		Instantiate(FartSmokePrefab, transform.position, Quaternion.identity);
	}
}
