using UnityEngine;

public class PanelController : MonoBehaviour {

	/// <summary>
	/// Cached in Start, so Active and Deactive must not be called before Start runs.
	/// </summary>
	private Transform _myTransform;
	
	// Use this for initialization
	void Start () {
		_myTransform = transform;
	}
	
	public void Active(){
		_myTransform.gameObject.SetActive(true);
	}
	
	public void Deactive(){
		_myTransform.gameObject.SetActive(false);
	}
	
	
	// Update is called once per frame
	void Update () {
	
	}
}
