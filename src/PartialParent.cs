/*
 * Rebuilds the rotation each frame from Euler angles. Flagged axes follow the current rotation,
 * and the others stay at the values read in Start. It also runs in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PartialParent : MonoBehaviour 
{
	
	public bool Ro_X;
	public bool Ro_Y;
	public bool Ro_Z;
	
	private Quaternion original;
	
	private float x;
	private float y;
	private float z;
	
	void Start () 
	{
		original = transform.rotation;
		x = original.eulerAngles.x;
		y = original.eulerAngles.y;
		z = original.eulerAngles.z;
	}
	
	
	
	void Update () 
	{
		if(Ro_X)
		{
			x = transform.rotation.eulerAngles.x;
		}
		
		if(Ro_Y)
		{
			y = transform.rotation.eulerAngles.y;
		}
		
		if(Ro_Z)
		{
			z = transform.rotation.eulerAngles.z;
		}
		
		transform.rotation = Quaternion.Euler(new Vector3(x, y, z));
	}
}
