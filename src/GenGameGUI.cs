/*
 * Instantiates the start, end and main panel prefabs as children of this object on Awake and gives
 * each a fixed name. It also shrinks the main panel to 55 percent on x and y.
 */
using UnityEngine;

public class GenGameGUI : MonoBehaviour {
	public GameObject StartPanelPrefab;
	public GameObject MainPanelPrefab;
	public GameObject EndPanelPrefab;
	
	void Awake () {
		GameObject obj_startpannel=NGUITools.AddChild(gameObject, StartPanelPrefab);
		obj_startpannel.name="Start_Panel";
		
		GameObject obj_endpanel=NGUITools.AddChild(gameObject, EndPanelPrefab);
		obj_endpanel.name="End_Panel";
		
		GameObject obj_mainpanel=NGUITools.AddChild(gameObject, MainPanelPrefab);
		obj_mainpanel.transform.localScale=new Vector3(0.55f,0.55f,1f);
		obj_mainpanel.name="Main_Panel";
	
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
