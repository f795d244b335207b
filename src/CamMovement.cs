using UnityEngine;

/* 
 * This class is used to control the movement of camera
**/
public class CamMovement : MonoBehaviour 
{		
	/// <summary>
	/// Not read anywhere in this class.
	/// </summary>
	public bool IPHONE_VERSION = false;
		
	public Transform UP;
	public Transform DN;
	public Transform RIGHT;
	public Transform LEFT;		
	
	/// <summary>
	/// Holds left x, right x, up z and down z; Start overwrites it from the four marker transforms.
	/// </summary>
	public Vector4 Borders;		
	
	// Do not froce children camera to change size!
	public bool DontChangeCamSize = false;
	
	private bool IgnoreVert = false;
	private bool IgnoreHon = false;
	
	private 	bool 		toExtend;
	private 	float 	mapX;
	private 	float 	mapY;
	private float horzExtent;
	private float vertExtent;
	private float zoomV ;
	private float zoomH;
	private float minX ;
	private float maxX ;
	private float minZ;
	private float maxZ ;
	private Vector3 currentPos;
	private float velocityF ;
	private Transform target;
	
	public float dampTime = 0.005f;
	private Vector3 velocity = Vector3.zero;
	private Vector3 oldPos;
	/// <summary>
	/// Zoomed-in size used as a transition endpoint; stays 4.5 when no GHDataConnector exists.
	/// </summary>
	private float orthoSize = 4.5f;
	private float finalZoom = 0;
	
	private Vector3 destination;
	
	/// <summary>
	/// seg grows by deltaTime / transitTime each frame, so 0.5 means about half a second.
	/// </summary>
	private float transitTime = 0.5f;
	private float seg = 0;
		
	private float deltaTime;
	private float timeLastFrame;
		
	public CameraState camState = CameraState.zoom_in;

	/**
	 *
	 * Initailze camera orthoSize
	 * 
	**/
	void Awake () 
	{
		if(GameObject.Find("GHDataConnector"))
		{
			if(!GameObject.Find("GHDataConnector").GetComponent<GHDataConnector>().AndroidPhone)
			{
				orthoSize = 4.5f;
			}
			else
			{
				orthoSize = 3.8f;
			}
		}
		
	}
	/**
	 *
	 * Initailze camera's parameters
	 * 
	**/
	void Start () 		
	{					
		// Real time is used so transitions keep running while Time.timeScale is zero.
		timeLastFrame = Time.realtimeSinceStartup;
		
		oldPos = transform.position;
		
		zoomH = 0;
		zoomV = 0;
		
		// Gain borders
		Borders = new Vector4(LEFT.position.x,RIGHT.position.x,UP.position.z,DN.position.z);
				
		// Level map size
		mapX = Mathf.Abs(Borders.x - Borders.y);
		mapY = Mathf.Abs(Borders.z - Borders.w);
			
		// The view starts at the zoomed-in size that the transitions return to.
		camera.orthographicSize = orthoSize;
		SyncCamOrthoSize();
		vertExtent = this.camera.orthographicSize;
		// Half-width of the view, for example size 4.5 at 1920x1080 gives 8.0.
		horzExtent = this.vertExtent * Screen.width / Screen.height;
		
		// Keeps the view edges inside the map, for example mapX 30 with horzExtent 8 gives x in
		// [-7, 7] around the map's centre.
		minX = (Borders.x + Borders.y)/2 + this.horzExtent - mapX/2;
		maxX = (Borders.x + Borders.y)/2 + mapX/2 - this.horzExtent;
		
		minZ = (Borders.z + Borders.w)/2 + this.vertExtent - mapY/2;
		maxZ = (Borders.z + Borders.w)/2 + mapY/2 - this.vertExtent;
		
		// Calculate zoomout range
		if(horzExtent > mapX/2)
		{
			IgnoreHon = true;
		}
		else
		{
			// Ortho size whose width just fits the map, converted through the aspect ratio.
			zoomH = mapX / 2 * Screen.height / Screen.width;
		}
		
		if(vertExtent > mapY/2)
		{
			IgnoreVert = true;
		}
		else
		{
			zoomV = mapY/2;
		}
		
		// The larger size makes both axes fit; it stays 0 if both axes are ignored.
		finalZoom = Mathf.Max(zoomH, zoomV);
		
	}
	/**
	 *
	 * Is the camera zoomout all?
	 * 
	**/ 
	public bool GetExtended()
	{
		// True only when the view covers the map on both axes; both transitions then do nothing.
		return IgnoreHon && IgnoreVert;
	}
	/**
	 *
	 * Keep camera on the target
	 * 
	**/
	private void ZoomIn_Update () 
	{		
		Vector3 point = camera.WorldToViewportPoint(target.position);		
		// Offset from the point at the viewport centre, taken at the target's depth, to the
		// target.
		Vector3 delta = target.position - camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, point.z));
		destination = transform.position + delta;		
		
		if(!IgnoreHon)
		{
			destination.x = Mathf.Clamp(destination.x, minX, maxX);
		}
		else
		{
			destination.x = transform.position.x;
		}
		
		if(!IgnoreVert)
		{
			destination.z = Mathf.Clamp(destination.z, minZ, maxZ);
		}
		else
		{
			destination.z = transform.position.z;
		}
		
		
		transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, dampTime);
	}
	
	/**
	 *
	 * Synchronize orthographic size of camera and it's sub-camera
	 * 
	**/
	private void SyncCamOrthoSize()
	{
		if(DontChangeCamSize)
		{
			return;
		}
		for(int i = 0; i < transform.childCount; i++)
		{
			// Every child must carry a Camera, or this throws.
			transform.GetChild(i).camera.orthographicSize = Camera.main.orthographicSize;
		}
	}
	/**
	 *
	 * Zoom out the camera from zoom_in mode
	 * 
	**/
	private void CamTransitionOut()
	{
		// Zoom-out heads back to the position captured in Start.
		destination = oldPos;
		
		// With both axes ignored, seg never advances and the state stays wait.
		if(!(IgnoreVert && IgnoreHon))
		{
			seg += deltaTime / transitTime;
			
			transform.position = Vector3.Lerp(transform.position, destination, seg);
			camera.orthographicSize = Mathf.SmoothStep(orthoSize, finalZoom, seg);
						
			SyncCamOrthoSize();
			
			if(seg >= 1)
			{
				seg = 0;
				camState = CameraState.extended;
			}	
		}		
	}
	/**
	 *
	 * Zoom in the camera from zoom_out mode
	 * 
	**/
	private void CamTransitionIn()
	{
		if(!(IgnoreVert && IgnoreHon))
		{
			Vector3 point = camera.WorldToViewportPoint(target.position);		
			Vector3 delta = target.position - camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, point.z));		
			destination = transform.position + delta;
									
			if(!IgnoreHon)
			{
				destination.x = Mathf.Clamp(destination.x, minX, maxX);
			}
			else
			{
				destination.x = transform.position.x;
			}
			
			if(!IgnoreVert)
			{
				destination.z = Mathf.Clamp(destination.z, minZ, maxZ);
			}
			else
			{
				destination.z = transform.position.z;
			}	
		
			seg += deltaTime / transitTime;
			
			transform.position = Vector3.Lerp(transform.position, destination, seg);
			
			camera.orthographicSize = Mathf.SmoothStep(finalZoom, orthoSize, seg);
			
			SyncCamOrthoSize();
		
			if(seg >= 1)
			{
				seg = 0;
				camState = CameraState.zoom_in;
			}	
		}
	}
	
	/**
	 *
	 * Set some flags
	 * 1. Let the camera state goto "wait" state
	 * 2. Tell the camera to zoomout
	 * 3. initialize current value of seg
	 * 
	**/
	public void GoZoomExtend(bool on)
	{
		// Resetting seg restarts the transition; state wait routes Update to the out or in
		// transition.
		toExtend = on;						
		seg = 0;		
		camState = CameraState.wait;				
	}
	/**
	 *
	 * Camera heartbeart. If the camera didn't find target, let it find target first.
	 * 
	**/
	void Update () 
	{
		deltaTime = Time.realtimeSinceStartup - timeLastFrame;
		timeLastFrame = Time.realtimeSinceStartup;
		
		if(!target)
		{
			// Until the main character is found, the camera does not move.
			target = GameObject.Find("GameManager").GetComponent<GamePlayManager>().GetMainCharacter();
		}
		else
		{
			switch(camState)
			{
			case CameraState.extended:
				break;
			
			case CameraState.wait:
				if(toExtend)
				{
					CamTransitionOut();
				}
				else
				{
					CamTransitionIn();
				}
				break;
			
			case CameraState.zoom_in:			
				ZoomIn_Update();
				break;
			}
		}
	}
}
