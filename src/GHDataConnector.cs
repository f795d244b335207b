using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GHDataConnector : MonoBehaviour {
	public bool AndroidPhone;
	public bool ShowAd;
	public bool AdTimeCount;
	public bool DataSent;
	public float AdInterval = 180.0f;

	public string AndroidLBID;
	public string AndroidLBName;
	public string[] AchievementNames;
	public string[] AchievementIDs;

	private float adSeg;

	// Only the first connector lives on across scene loads; a later copy removes itself.
	void Awake () {
		if (FindObjectsOfType(typeof(GHDataConnector)).Length > 1) {
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
	}

	public string GetAndroidLBID() {
		return AndroidLBID;
	}

	public string GetAndroidLBName() {
		return AndroidLBName;
	}

	public string GetAchievementID(string titleName) {
		for (int i = 0; i < AchievementNames.Length; i++) {
			if (AchievementNames[i] == titleName) {
				return AchievementIDs[i];
			}
		}
		return string.Empty;
	}

	// Sends every stage, dead-body list and title of the scene's save manager to the cloud.
	public void UploadData() {
		DataSent = false;
		GameObject manager = GameObject.Find("file_saving_manager");
		if (manager) {
			SaveFileManager save = manager.GetComponent<SaveFileManager>();
			IList levels = save.GetLevelInfo();
			IList deadBodies = save.GetDeadBodyInfo();
			for (int i = 0; i < levels.Count; i++) {
				save.CloudSaveGameData((Dictionary<string, string>)levels[i], i + 1);
				save.CloudSaveDeadData((List<Vector3>)deadBodies[i], i + 1);
			}
			foreach (Dictionary<string, string> title in save.GetTitleInfo()) {
				save.CloudSaveTitleData(title);
			}
		}
		DataSent = true;
	}

	// Once an ad has counted, no other ad shows until AdInterval seconds have passed.
	void Update () {
		if (AdTimeCount) {
			adSeg += Time.deltaTime / AdInterval;
			if (adSeg >= 1) {
				adSeg = 0;
				AdTimeCount = false;
			}
		}
	}
}
