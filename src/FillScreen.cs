/*
 * Each frame, places this object just past the main camera's near plane and scales it to cover the
 * whole view. Whether the camera is orthographic is read once in Start.
 */
using UnityEngine;
/**
 * Create some 3D image for filling up the whole screen
 * 
**/
public class FillScreen : MonoBehaviour 
{
	private bool Ortho;
	private float width;
	private float height;
	private Camera cam;
	
	void Start () 
	{		
		cam = Camera.main;
		
		Ortho = cam.orthographic;
    }
	
	void Update () 
	{		
		float dist = cam.nearClipPlane + 0.01f; // Cause small issues without it
		transform.position = cam.transform.position + cam.transform.forward * dist;
        if (Ortho)
        {
            height = cam.orthographicSize * 2f;
            width = height * ((float)Screen.width / (float)Screen.height);
        	transform.localScale = new Vector3(width, height, 1f);
        }
        else
        {
            // The visible height at distance dist is 2·tan(fov/2)·dist; for example fov 60 at dist
            // 1 gives about 1.15.
            height = Mathf.Tan(cam.fov * Mathf.Deg2Rad * 0.5f) * dist * 2f;
            transform.localScale = new Vector3(height * cam.aspect, height, 1f);
        }
	}
}
