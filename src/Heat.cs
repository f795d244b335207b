/*
 * Each frame, copies the target texture of a grab camera, found by name if unassigned, into this
 * mesh's material as _MainTex.
 */
using UnityEngine;

/*
 * Read buffer and makes some changes with it
*/
public class Heat : MonoBehaviour 
{
	public Camera GrabPassCam;
	private Material _material;
		
	void Start () 
	{
		FindCamera();
		_material = GetComponent<MeshRenderer>().material;
	}
	
	void Update () 
	{
		if(GrabPassCam)
		{
			_material.SetTexture("_MainTex", GrabPassCam.targetTexture);
		}
	}
	
	private void FindCamera()
	{
		if(!GrabPassCam)
		{
			GrabPassCam = GameObject.Find("Grab_Pass_cam").camera;
		}
	}
}
