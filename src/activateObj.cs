using UnityEngine;

public class ActivateObj : MonoBehaviour {

	public ActivateObj() {
		
	}

	// Use this for initialization
	void Start () {
		// Start runs only once, so a later reactivation keeps the object shown.
		DeactivateThisObj();
	}

	public void ActivateThisObj() {
		transform.gameObject.SetActive(true);
	}

	public void DeactivateThisObj() {
		transform.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
