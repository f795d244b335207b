using UnityEngine;

/// <summary>
/// Persists across scene loads only while the loaded scene is the first scene or trophy_list.
/// </summary>
public class LastSelector : MonoBehaviour {
	public string FirstLevelName;
	public string LastLevelName;

	void Awake(){
		DontDestroyOnLoad(gameObject);
	}
	// Use this for initialization
	void Start () {
		// LevelSelector overwrites LastLevelName on each selector scene.
		FirstLevelName=Application.loadedLevelName;
		LastLevelName=FirstLevelName;
	}
	// Update is called once per frame
	void Update () {
		if((Application.loadedLevelName!=FirstLevelName) && (Application.loadedLevelName!="trophy_list")){
			Destroy(gameObject);
		} 
	}
}
