/*
 * Renders this camera into a screen-sized texture. Each frame it copies the main camera's position
 * and rotation, so currentRT holds the same view.
 */
using UnityEngine;

/**
 * Read buffer from camera
 * 
**/
public class ReadCamBuffer : MonoBehaviour 
{
	public RenderTexture currentRT;
	void Start () 
	{
		currentRT = new RenderTexture(Screen.width, Screen.height, 16);
		currentRT.Create();
	    camera.targetTexture = currentRT;
	}
	
	void OnDestroy()
	{
		currentRT.Release();
	}
	
	void Update () 
	{
		camera.transform.position = Camera.main.transform.position;
		camera.transform.rotation = Camera.main.transform.rotation;
		camera.aspect = (float)Screen.width/(float)Screen.height;
		camera.targetTexture = currentRT;
	}
}
