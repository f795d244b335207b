using UnityEngine;
using System.Collections;

/// <summary>
/// Shows a fade overlay, uploads data, then loads the scene asynchronously while a progress bar
/// fills.
/// </summary>
public class LoadingFadeIn : MonoBehaviour {
	
	public Transform LoadingPanel;
	public GameObject GHConnector;
	private Transform indicator;
	
	private Transform loadingBG;
	private Transform caption;
	private AsyncOperation loader;
	private GameObject loadingScreen;
	private bool startLoading;
	private string levelName;

	// Use this for initialization
	void Start () {
		if(LoadingPanel){
			loadingScreen = NGUITools.AddChild(GameObject.Find("UI_Camera"), LoadingPanel.gameObject);
			if(loadingScreen){
				loadingBG = BasicHelper.FindAnyChildren(loadingScreen.transform, "black_bg");
				indicator = BasicHelper.FindAnyChildren(loadingScreen.transform, "logo_indicator");
				caption = BasicHelper.FindAnyChildren(loadingScreen.transform, "caption");
			}
			// Dereferences loadingScreen outside the null check, so a LoadingPanel whose AddChild
			// fails throws here.
			loadingScreen.SetActive(false);
		}
	}

	//彈出提示固定使用這個

	public void ActivateLoading(string name){
		loadingScreen.SetActive(true);
		loadingBG.GetComponent<TweenAlpha>().PlayForward();
		caption.GetComponent<TweenAlpha>().PlayForward();
		StartCoroutine(WaitLoadingScreen());
		levelName = name;
	}
	
	//用來在漸變層下等待上傳完成
	IEnumerator WaitLoadingScreen(){

				// The upload starts before the wait, so it gets at least a second under the
				// overlay.
				if(GHConnector)
				GHConnector.GetComponent<GHDataConnector>().UploadData();
				yield return new WaitForSeconds(1f);
				startLoading = true;
				LoadALevel();

	}
	
	private void LoadALevel(){

		loader = Application.LoadLevelAsync(levelName);
		// The new scene waits for the upload; Update allows it once DataSent.
		if(loader != null)
			loader.allowSceneActivation = false;
		
	}

	public void GoToWorldMap(){
		ActivateLoading("level_selection");
	}

	// Update is called once per frame
	void Update () {

		// Found lazily because the connector may appear after this object starts.
		if(GHConnector == null){
			GHConnector = GameObject.Find("GHDataConnector");
		}

		if(startLoading){
			if(loader != null){
				indicator.GetComponent<UISprite>().fillAmount = loader.progress;
				// Held at 0.9 until activation is allowed; the hand-off waits until the
				// connector, when there is one, reports DataSent.
				if(loader.progress >= 0.9f){
					if(!GHConnector || GHConnector.GetComponent<GHDataConnector>().DataSent){
						loader.allowSceneActivation = true;
						startLoading = false;
						loader = null;
					}
				}
			}
		}
		

	}
}
