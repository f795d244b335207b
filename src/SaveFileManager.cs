/*
 * Keeps three plain-text save files in the persistent data folder and mirrors them as in-memory
 * lists: per-level progress and medal limits, per-level death positions, and per-title trophy
 * records. Awake creates any missing file from a bundled template or defaults, then parses all
 * three. The getters hand out the live lists, so callers edit them and then call the matching
 * ReWrite method to persist. Level and title lines are comma-separated with columns in
 * SaveDataStructure and TitleDataStruct declaration order, death lines are semicolon-separated x,z
 * pairs, and the cloud methods push those same formats under per-level or per-title keys.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using System.Globalization;
using LitJson;


public class SaveFileManager : MonoBehaviour {

	// save file doesn't exist -> the game is played for the first time
	public bool FirstPlay;

	/// <summary>
	/// Paths stay empty until Awake fills them, so no file method works before then.
	/// </summary>
	private string FILE_NAME = string.Empty, DEAD_FILE = string.Empty, TITLE_FILE=string.Empty;

	/// <summary>
	/// One writer shared by every write method; each opens it on its file and closes it before
	/// returning.
	/// </summary>
	private StreamWriter writer;

	private int allLVCount = 60; // 10 worlds * 6 stages = 60 stages; 
	private string savedAllData = string.Empty, allDeadData = string.Empty, allTitleData = string.Empty;

	// this structure is for saving all data for all levels, 
	// the index could be 0 - 59 (60 levels in total)
	IList LevelInfo = new List<Dictionary<string, string>>();
	// this structure saves the dead body info for every level.
	IList LevelDeadInfo = new List<List<Vector3>>();
	/// <summary>
	/// One dictionary per TrophyTitles member, keyed by TitleDataStruct names.
	/// </summary>
	IList TitleInfo = new List<Dictionary<string, string>>();

	// badge limits (multiplied by 10) for unlocking each world
	int[] iPadUnLockPoints = new int[]{0, 1, 3, 5, 8, 10};
	/// <summary>
	/// Read by GetStageListRecord: entry i times ten is the badge total that unlocks group i, e.g.
	/// entry 2 needs 20 badges.
	/// </summary>
	int[] iPhoneLockPoints = new int[]{0, 1, 2, 4, 6, 8};

	public struct MedalLimitData{
		public float TimeGold;
		public float TimeSilver;
		public int Levels;
		public int TapGold;
		public int TapSilver;
		public int TapBronze;
	}


	void Awake(){
		// get the path
		FILE_NAME = Application.persistentDataPath + "/escape_game_save.txt";
		DEAD_FILE = Application.persistentDataPath + "/dead_body_list.txt";
		TITLE_FILE = Application.persistentDataPath + "/title_record.txt";
		// Files must exist before ReadFile, which reads all three without checking.
		CreateASafeFile();
		ReadFile();
	}


	void Start () {

	}

	public void ToggleAdData(bool state) {
		// Looks the connector object up by name on every call.
		GameObject.Find("GHDataConnector").GetComponent <GHDataConnector>().ShowAd = state;
	}

	// retrive from Google sheet
	public void UpdateGameDataFromGoogle(JsonData[] ssObjects) {
                 
                // update from Google Sheet, for level data
        	for (int i = 0; i < LevelInfo.Count; i++) {
            		// Row i of ssObjects updates level i in place, since LevelInfo holds the
            		// dictionaries themselves; a missing key keeps the old value, and ssObjects
            		// needs at least as many rows as there are levels.
            		Dictionary <string, string> subData = (Dictionary <string, string>)LevelInfo[i];         
                               
                        if (ssObjects[i].Keys.Contains("TimeGold")) {
				// Doubles are written with the invariant culture so the decimal separator is
				// always a dot; a comma would split the value into two columns in the
				// comma-separated file.
				subData[SaveDataStructure.time_to_atk_gold.ToString()] = ssObjects[i]["TimeGold"].IsDouble ? ((double)ssObjects[i]["TimeGold"]).ToString(CultureInfo.InvariantCulture) : ssObjects[i]["TimeGold"].ToString();
			}
                                
                        if (ssObjects[i].Keys.Contains("TimeSilver")) {
				subData[SaveDataStructure.time_to_atk_silver.ToString()] = ssObjects[i]["TimeSilver"].IsDouble ? ((double)ssObjects[i]["TimeSilver"]).ToString(CultureInfo.InvariantCulture) : ssObjects[i]["TimeSilver"].ToString();
			}

                        if (ssObjects[i].Keys.Contains("TapGold")) {
				subData[SaveDataStructure.tap_to_atk_gold.ToString()] = ssObjects[i]["TapGold"].ToString();
			}

                        if (ssObjects[i].Keys.Contains("TapSilver")) {
				subData[SaveDataStructure.tap_to_atk_silver.ToString()] = ssObjects[i]["TapSilver"].ToString();
			}

                        if (ssObjects[i].Keys.Contains("TapBronze")) {
				subData[SaveDataStructure.tap_to_atk_bronze.ToString()] = ssObjects[i]["TapBronze"].ToString();
			}
                
                        if (ssObjects[i].Keys.Contains("Levels")) {} // nothing
        	}

                ReWriteSavedFile(LevelInfo);
                
                // update from Google Sheet, for title data
                for (int i = 0; i < Enum.GetNames(typeof(TrophyTitles)).Length; i++) {
                	// Title rows come from the same array starting at row 0, so row i supplies
                	// both level i's limits and title i's sections.
                	Dictionary <string, string> subData = (Dictionary <string, string>)TitleInfo[i];
        		if (ssObjects[i].Keys.Contains("Sections")) {   
        			subData[TitleDataStruct.sections.ToString()] = ssObjects[i]["Sections"].ToString();
        		}                                
                }
        	ReWriteTitleFile(TitleInfo);         
	}


	public void CloudSaveGameData(Dictionary <string, string> subData, int lvNum) {

		
		// For example, lvNum 7 gives the key LV_7.
		string key = "LV_" + lvNum.ToString();
		string value = string.Empty;
		
		// combine all values
		for (int i = 0; i < subData.Count; i++) {
			// Columns are looked up by enum member i, so the value matches a save-file line; a
			// dictionary whose keys aren't the first Count enum names throws.
			value += subData[((SaveDataStructure) i).ToString()];
			if (i < (subData.Count - 1)){
				value += ",";
			}
		}

		iCloudManager.instance.setString(key, value);
	}
	
	public void CloudSaveTitleData(Dictionary <string, string> subData) {
		
    	string value = string.Empty;
    
		// combine all values
		for (int i = 0; i < subData.Count; i++) {
			value += subData[((TitleDataStruct) i).ToString()];
			if (i < (subData.Count - 1)){
				value += ",";
			}
		}
            
		// The key is the record's own title field, so each title has its own cloud entry.
		string key = subData[TitleDataStruct.title.ToString()];
		iCloudManager.instance.setString(key, value);
	}


	public void CloudSaveDeadData(List<Vector3> subData, int lvNum) {      
    	string key = "DEAD_" + lvNum.ToString();
		string value = string.Empty;
		
		// combine all values
		for (int i = 0; i < subData.Count; i++) {		
                        // Only x and z are stored; e.g. points (1.5, 0.15, -2) and (3, 0.15, 4)
                        // become 1.5,-2;3,4, and y comes back as 0.15 on read.
                        string x = subData[i].x.ToString(CultureInfo.InvariantCulture);
			string z = subData[i].z.ToString(CultureInfo.InvariantCulture);

			value += x + "," + z;
			if (i < (subData.Count - 1)){
				value += ";";
			}
		}

		iCloudManager.instance.setString(key, value);    
	}

	// this function is for initializing a .txt file to save the game data only if the file doesn't exist in the device
	private void CreateASafeFile() {
		if (!File.Exists(FILE_NAME)) {
			writer = File.CreateText(FILE_NAME);
			// The template is copied line by line with the last line written without a newline, so
			// the new file has the same line count as the template.
			TextAsset mapText = Resources.Load("escapeblueprintgamesave") as TextAsset;
			string[] temp = mapText.text.Split('\n');
			for (int j  = 0; j < temp.Length - 1; j++) {
				writer.WriteLine(temp[j]);		
			}
			writer.Write(temp[temp.Length - 1]);
			writer.Close();
			// FirstPlay follows only the main save file; the other two files may be recreated
			// without changing it.
			FirstPlay = true;
		} else {
			FirstPlay = false;
		}
		
		if (!File.Exists(DEAD_FILE)) {
			writer = File.CreateText(DEAD_FILE);
			// for each stage, write 0,0 as default
			for (int j  = 0; j < allLVCount; j++) {
				// Each 0,0 line reads back as one point (0, 0.15, 0), the baseline entry every
				// level list starts with and GetTotalDies subtracts.
				writer.WriteLine("0,0");			
			}
			writer.Close();			
		}
		
		if (!File.Exists(TITLE_FILE)) {
			writer = File.CreateText(TITLE_FILE);
			TextAsset mapText = Resources.Load("titlerecords") as TextAsset;
			string[] temp = mapText.text.Split('\n');
			for (int j  = 0; j < temp.Length - 1; j++) {
				writer.WriteLine(temp[j]);		
			}
			writer.Write(temp[temp.Length - 1]);
			writer.Close();			
		}
	}

	// this function rewrites all the date to start state
	public void ResetSaveFile() {

		// initialize the dictionary list
		for (int i = 0; i < LevelInfo.Count; i++) {
			// Clears progress columns only: medal limits and any other columns keep their values.
			Dictionary<string, string> data = (Dictionary<string, string>)LevelInfo[i];
			data[SaveDataStructure.tap_atk.ToString()] = false.ToString();
			data[SaveDataStructure.tap_atk_pass.ToString()] = 0.ToString();
			data[SaveDataStructure.tap_atk_perfect.ToString()] = false.ToString();
			data[SaveDataStructure.time_atk.ToString()] = false.ToString();
			data[SaveDataStructure.time_atk_pass.ToString()] = 0.ToString();
			data[SaveDataStructure.time_atk_perfect.ToString()] = false.ToString();
			data[SaveDataStructure.time_best.ToString()] = 0.ToString();
			data[SaveDataStructure.tap_best.ToString()] = 0.ToString();
			data[SaveDataStructure.mic_shreds.ToString()] = 0.ToString();
			data[SaveDataStructure.replay_times.ToString()] = 0.ToString();
		}
		
		ReWriteSavedFile(LevelInfo);
		
		// initialize the dictionary list
		for (int i = 0; i < Enum.GetNames(typeof(TrophyTitles)).Length; i++){
			Dictionary<string, string> data = (Dictionary<string, string>)TitleInfo[i];
			// Titles keep their names and sections; only progress and the messaged flag go back to
			// start.
			data[TitleDataStruct.progress.ToString()] = 0.ToString();
			data[TitleDataStruct.messaged.ToString()] = false.ToString();
		}
		
		ReWriteTitleFile(TitleInfo);
		
		File.WriteAllText(DEAD_FILE, string.Empty);
		writer = new StreamWriter(DEAD_FILE);
		
		for (int j  = 0; j < allLVCount; j++) {
			writer.WriteLine("0,0");			
			// In-memory lists are replaced with the single baseline point too, so GetTotalDies
			// returns 0 right after a reset.
			LevelDeadInfo[j] = new List<Vector3> { new Vector3(0, 0.15f, 0) };
		}
		writer.Close();
		
		print("reset game successfully!");
	}

	// read all the data in file
	public void ReadFile(){
		// Clearing first lets ReadFile be called again to reload without appending duplicates.
		LevelInfo.Clear();
		LevelDeadInfo.Clear();
		TitleInfo.Clear();

		savedAllData = File.ReadAllText(FILE_NAME);
		allDeadData = File.ReadAllText(DEAD_FILE);
		allTitleData = File.ReadAllText(TITLE_FILE);

		string [] fileLines = savedAllData.Split('\n');
		string [] deadLines = allDeadData.Split('\n');

		string [] titleLines = allTitleData.Split('\n');

		for (int i = 0; i < allLVCount; i++) {
			Dictionary <string, string> subData = new Dictionary<string, string>();
			// Only the first 60 lines are read, so a trailing blank line left by WriteLine is
			// ignored; fewer lines throw.
			string[] tempData = fileLines[i].Split(',');
			for (int j = 0; j < tempData.Length; j++) {
				// Column j is keyed by enum member j, so file column order must match the enum's
				// declaration order; a column past the last member gets its number as key.
				string key = ((SaveDataStructure)j).ToString();
				// Trim also strips the carriage return left at line ends when the file uses CRLF,
				// since lines are split on line feed alone.
				string value = tempData[j].Trim();
				subData.Add(key, value);
			}
            LevelInfo.Add(subData);
        }

        // One title line per TrophyTitles member is read.
        for (int k = 0; k < Enum.GetNames(typeof(TrophyTitles)).Length; k++) {
        	Dictionary<string, string> subData = new Dictionary<string, string>();
        	string[] tempData = titleLines[k].Split(',');
        	for (int m = 0; m < tempData.Length; m++) {
        		string key = ((TitleDataStruct) m).ToString();
        		string value = tempData[m].Trim();
        		subData.Add(key, value);
        	}
        	TitleInfo.Add(subData);
        }


		for (int i = 0; i < allLVCount; i++){
			IList <Vector3> subData = new List<Vector3>();
			string[] tempData = deadLines[i].Split(';');
			for (int j = 0; j < tempData.Length; j++){
				string [] pos = tempData[j].Split(',');
				Vector3 ddata = Vector3.zero;		
				ddata.x = float.Parse(pos[0].Trim(), CultureInfo.InvariantCulture);
				ddata.y = 0.15f;
				ddata.z = float.Parse(pos[1].Trim(), CultureInfo.InvariantCulture);
				subData.Add(ddata);
			}
			LevelDeadInfo.Add(subData);
		}

	}
	
	//resave the record
	public void ReWriteSavedFile(IList savedData){
		File.WriteAllText(FILE_NAME, string.Empty);
		writer = new StreamWriter(FILE_NAME);

		// initialize the dictionary list
		foreach (Dictionary <string, string> level in savedData){
			string saveData = string.Empty;
    		for (int i = 0; i < level.Count; i++) {
       			string key = ((SaveDataStructure) i).ToString();
        		saveData += level[key];
        		if (i < (level.Count - 1)) {
        			saveData += ",";
        		}
    		}
    		writer.WriteLine(saveData);
		}
		
		writer.Close();
	}
	
	/// <summary>
	/// Same layout as the level file, with columns in TitleDataStruct order.
	/// </summary>
	public void ReWriteTitleFile(IList savedData){
		File.WriteAllText(TITLE_FILE, string.Empty);
		writer = new StreamWriter(TITLE_FILE);
		
		// initialize the dictionary list
		foreach (Dictionary <string, string> title in savedData){
			string saveData = string.Empty;
			for (int i = 0; i < title.Count; i++) {
				string key = ((TitleDataStruct) i).ToString();
				saveData += title[key];
				if (i < (title.Count - 1)) {
					saveData += ",";
				}
			}
			writer.WriteLine(saveData);
		}
		
		writer.Close();
	}

	/// <summary>
	/// Writes each level's points as x,z pairs joined by semicolons, the format ReadFile parses
	/// back.
	/// </summary>
	public void ReWriteDeadFile(IList savedData){
		File.WriteAllText(DEAD_FILE, string.Empty);
		writer = new StreamWriter(DEAD_FILE);
		
		// initialize the dictionary list
		foreach (List <Vector3> points in savedData){
			string saveData = string.Empty;
			for (int i = 0; i < points.Count; i++) {
				string x = points[i].x.ToString(CultureInfo.InvariantCulture);
				string z = points[i].z.ToString(CultureInfo.InvariantCulture);

				saveData += x + "," + z;
				if (i < (points.Count - 1)) {
					saveData += ";";
				}

			}
			writer.WriteLine(saveData);			
		}
		
		writer.Close();
		
	}
		

	// the following functions are for external call
	public IList GetLevelInfo() {
		// Returns the live list, not a copy; edits show up everywhere at once but reach disk only
		// through ReWriteSavedFile.
		return LevelInfo;
	}

	public IList GetDeadBodyInfo(){
		return LevelDeadInfo;
	}

	public IList GetTitleInfo() {
		return TitleInfo;
	}

	// how many people are dead
	public int GetTotalDies() {
		// Each level list starts with one baseline point, so deaths are Count minus one; e.g. 3
		// points means 2 deaths.
		int tDies = 0;
		for (int i = 0; i < allLVCount; i++) {
			IList <Vector3> data = (List <Vector3>) LevelDeadInfo[i];
			tDies += data.Count - 1;
		}
		return (tDies);
	}
	// achievement: how many badges has been earned
	public int GetTotalBadges(){
		// Adds both mode pass values for every level; e.g. time 2 and tap 1 add 3.
		int tBadges = 0;
		for (int i = 0; i < allLVCount; i++){
			Dictionary<string, string> subData = (Dictionary<string, string>) LevelInfo[i];
			int timeAtkPass = int.Parse(subData[SaveDataStructure.time_atk_pass.ToString()]);
			int tapAtkPass = int.Parse(subData[SaveDataStructure.tap_atk_pass.ToString()]);
			tBadges += timeAtkPass;
			tBadges += tapAtkPass;
		}
		return tBadges;
	}

	// achievement: how many stages has been all got trophies
	public int GetTotalPerfect() {
		// A stage counts only when both its time and tap perfect flags parse as true.
		int tPerfect = 0;
		for (int i = 0; i < allLVCount; i++) {
			Dictionary<string, string> subData = (Dictionary<string, string>) LevelInfo[i];
			bool timeAtkPerf = bool.Parse(subData[SaveDataStructure.time_atk_perfect.ToString()]);
			bool tapAtkPerf = bool.Parse(subData[SaveDataStructure.tap_atk_perfect.ToString()]);
			if (timeAtkPerf && tapAtkPerf) {
				tPerfect++;
			}			
		}
		return (tPerfect);
	}
	
	public int GetStageTimeModeBadge(int stageNum) {
		int tBadges = 0;
		// stageNum is 1-based: stage 1 reads index 0.
		int stageIndex = stageNum - 1;
		Dictionary<string, string> subData = (Dictionary<string, string>) LevelInfo[stageIndex];
		tBadges = int.Parse (subData[SaveDataStructure.time_atk_pass.ToString()]);
		
		return tBadges;
	}
	
	public int GetStageTapModeBadge(int stageNum) {
		int tBadges = 0;
		int stageIndex = stageNum - 1;
		Dictionary<string, string> subData = (Dictionary<string, string>) LevelInfo[stageIndex];
		tBadges = int.Parse (subData[SaveDataStructure.tap_atk_pass.ToString()]);
		
		return tBadges;
	}

	// achievement: how many mics has been collected
	public int GetTotalMicShreds() {
		int tMics = 0;
		
		for (int i = 0; i < allLVCount; i++) {
			Dictionary<string, string> subData = (Dictionary<string, string>) LevelInfo[i];
			int mics = int.Parse(subData[SaveDataStructure.mic_shreds.ToString()]);
			tMics += mics;
		}
		
		return (tMics);
	}

	// pass how many stages in this game (either in time attack or tap atack)
	public int GetPassNum() {
		// Counts modes, not levels: a level passed in both modes adds 2.
		int pass = 0;
		for (int i = 0; i < allLVCount; i++) {
			Dictionary<string, string> subData = (Dictionary<string, string>)LevelInfo[i];
			int tPass = int.Parse(subData["time_atk_pass"]);
			if (tPass > 0) {
				pass++;
			}
			int tapPass = int.Parse(subData["tap_atk_pass"]);
			if (tapPass > 0) {
				pass++;
			}
		}
		return (pass);
	}

	// get the latest stage that has been finished! numbers are just for displaying for player
	public int GetCurrentStage() {
		int cStage = allLVCount - 1;
		for (int i = 0; i< allLVCount; i++) {
			Dictionary<string, string> subData = (Dictionary<string, string>) LevelInfo[i];
			int tPass = int.Parse(subData["time_atk_pass"]);
			if (tPass == 0) {
				// Returns the index just before the first stage with no time badge; for example,
				// index 5 unpassed gives 4, and the first stage unpassed gives -1. It stays at the
				// last index when every stage has one.
				cStage = i - 1;
				break;
			}
		}
		return (cStage);
	}

	// get how many times this game is played
	public int GetReplayTimes() {
		int times = 0;
		for (int i = 0; i < allLVCount; i++) {
			Dictionary<string, string> subData = (Dictionary<string, string>) LevelInfo[i];
			int t = int.Parse (subData[SaveDataStructure.replay_times.ToString()]);
			times += t;			
		}
		return (times);
	}

	// return if a level has been played
	public bool GetLevelPlayed(int levelNum) {
		// levelNum is 1-based; a level counts as played if it was replayed or earned a time badge.
		Dictionary<string, string> subData = (Dictionary<string, string>)LevelInfo[levelNum -1];
		int times = int.Parse(subData[SaveDataStructure.replay_times.ToString()]);
		int badge = int.Parse(subData[SaveDataStructure.time_atk_pass.ToString()]);
		if (times > 0 || badge > 0) {
			return (true);
		} else {
			return (false);
		}
	}

	// get how many titles has been achieved
	public int GetTotalAchievedTitle() {
		int tTitle = 0;
		foreach (Dictionary <string, string> title in TitleInfo) {
			// Any value other than the text False counts as achieved.
			if (title[TitleDataStruct.messaged.ToString()] != false.ToString()) {
				tTitle++;
			}
		}
		return (tTitle);
	}

	// this function returns which stages are unlocked
	public int[] GetStageListRecord() {
		// Example: 25 badges meets the 0, 10 and 20 thresholds, giving 1,1,1,0,0,0 and setting
		// time_atk on levels 0, 10 and 20.
		int tBadges = GetTotalBadges();
		int[] unlocks= new int[6];

		for (int i = 0; i < 6; i++) {
			if (tBadges >= iPhoneLockPoints[i] * 10) {
				unlocks[i] = 1;
				Dictionary <string, string> subData = (Dictionary <string, string>)LevelInfo[i * 10];
				bool unlocked = bool.Parse(subData[SaveDataStructure.time_atk.ToString()]);
				if (unlocked == false) {
					subData[SaveDataStructure.time_atk.ToString()] = true.ToString();
					// The file is rewritten only when a flag actually flips, so repeat calls cost
					// no disk writes.
					ReWriteSavedFile(LevelInfo);
				}
			}
		}

		return (unlocks);
	}


	// Update is called once per frame, detect to reset the game
	void Update () {
		if(Input.GetKeyDown(KeyCode.F1)) {

			// F1 resets progress on disk and in memory.
			ResetSaveFile();
				
		}

		if(Input.GetKeyDown(KeyCode.F2)) {
			if (File.Exists(FILE_NAME)) {
				// F2 removes the files but leaves the in-memory lists as they were; they are
				// recreated from templates only when Awake runs again.
				File.Delete(FILE_NAME);
			}
			if (File.Exists(TITLE_FILE)) {
				File.Delete(TITLE_FILE);
			}
			if (File.Exists(DEAD_FILE)) {
				File.Delete(DEAD_FILE);
			}
			print("Delete all save files!");
		}
	}


	void Quit() {

	}


}
