/*
 * On Start, waits until an item_container object exists, then scales it to 1.2 on an Android phone
 * or to 1 otherwise. It does nothing when no connector is found. The public methods pass button
 * actions on to the game managers.
 */
using UnityEngine;
using System.Collections;

public class MainPanelManager : MonoBehaviour {

	private GamePlayManager gpm;
	private GameMechanism gm;

	// Use this for initialization
	void Start () {
		gpm = GameObject.Find("GameManager").GetComponent<GamePlayManager>();
		gm  = GameObject.Find("GameManager").GetComponent<GameMechanism>();
		StartCoroutine(EnlargeItems());
	}

	IEnumerator WaitForFindItems(){

		while (GameObject.Find("item_container") == null){			//如果是用另一個變數來控制，會無法實時更新
			yield return null;
		}
	}

	//優化item大小
	IEnumerator EnlargeItems(){

		// Resumes only after the wait loop sees the container, checking once per frame.
		yield return StartCoroutine(WaitForFindItems());

		if(GameObject.Find("GHDataConnector") != null){

			if(!GameObject.Find("GHDataConnector").GetComponent<GHDataConnector>().AndroidPhone){
				GameObject.Find("item_container").transform.localScale = new Vector3(1f,1f,1f);
			} else{
				GameObject.Find("item_container").transform.localScale = new Vector3(1.2f,1.2f,1f);
			}
		}

	}
	
	//小工具函式，需要的話可以用
	public void FartFunc(){
		gpm.MakeFartSound();
	}

	public void GoNext(){
		gpm.GoNextStage();
	}
	
	public void ReStart(){
		gm.RestartGame();
	}
	
	public void GoSelector(){
		gpm.GoSelector();
	}
	
	// Update is called once per frame
	void Update () {

	}
}
