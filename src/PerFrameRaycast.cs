/*
 * Casts a 100-unit ray forward each frame against Mask and keeps the result for GetHitInfo.
 */
using UnityEngine;

public class PerFrameRaycast : MonoBehaviour 
{
	public LayerMask Mask;
	
	RaycastHit hitInfo;
	
	void Start () 
	{
						
	}
	
	void Update () 
	{		
		hitInfo = new RaycastHit();
		Physics.Raycast (transform.position, transform.forward, out hitInfo, 100, Mask);
	}
	
	public RaycastHit GetHitInfo()
	{
		return hitInfo;
	}
}
