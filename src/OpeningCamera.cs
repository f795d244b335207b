using UnityEngine;

 /**
 *
 * Adjust the camera perspectivity when menu is loaded
 * 
**/
public class OpeningCamera : MonoBehaviour {
	
	private float screenRatio;
		
	void Start () 
	{		
	}
	
	void Update () 
	{		
		screenRatio = (float)Screen.height / (float)Screen.width;
		
		// Screens wider than 4:3 get 5.5, for example 16:9 gives 0.5625.
		if(screenRatio < 0.75F)
		{
			camera.orthographicSize = 5.5F;
		}
		else
		{						
			camera.orthographicSize = 6.5F;
		}
	}
}
