/*
 * Casts a flat fan of rays ahead of the object while its NavMeshAgent is moving and gathers each
 * distinct transform hit on the CaptureMask layers. GetDoors hands out that same list, which is
 * rebuilt every moving frame and emptied whenever the agent is nearly still.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class DoorDetector : MonoBehaviour {
	public float LightAngle = 30f;
	public int RayCount = 5;
	public float DectectLength = 1.5f;
	public LayerMask CaptureMask;
	public Transform CurrentDoor;
	/// <summary>
	/// GetDoors returns this instance itself, so callers see it cleared and refilled each frame.
	/// </summary>
	private IList colliderCollection = new List<Transform> ();

	private bool lightOn;
	private float rayCastAngle;
	private Vector3 rayDir;
	private Ray newRay;
	private Vector3 startPos;
	private Vector3 offestHeight;

	private NavMeshAgent agent;
	// Use this for initialization
	void Start () {
		// The spread is split into RayCount - 1 gaps: with a LightAngle of 30 and five rays the
		// step is 7.5, giving rays at -15, -7.5, 0, 7.5 and 15 degrees.
		rayCastAngle = LightAngle / (RayCount - 1);
		rayDir = Quaternion.AngleAxis(-LightAngle/2,Vector3.up)*transform.forward;
		offestHeight = new Vector3(0,0.5f,0);
		startPos = transform.position+offestHeight;
		newRay = new Ray(startPos,rayDir);
		agent = GetComponent<NavMeshAgent>();
	}
	
	void GetItemInSight () {
		colliderCollection.Clear();
		// Origin and first direction are recomputed because the object moves and turns; rays start
		// 0.5 above the pivot.
		startPos = transform.position+offestHeight;
		rayDir = Quaternion.AngleAxis(-LightAngle/2,Vector3.up)*transform.forward;
		newRay = new Ray(startPos,rayDir);
		for(int i = 0; i< RayCount;i++){

			Debug.DrawRay(startPos,rayDir*DectectLength,Color.green);
			RaycastHit hit;
			if(Physics.Raycast(newRay,out hit,DectectLength,CaptureMask)){
				// One wide target can be hit by several rays, and this check keeps it listed once.
				if(!colliderCollection.Contains(hit.transform)){
					colliderCollection.Add(hit.transform);
				}
			}
			rayDir = Quaternion.AngleAxis(rayCastAngle, Vector3.up)*rayDir;
			newRay = new Ray(startPos,rayDir);

		}
	}
	public IList GetDoors(){
		return colliderCollection;
	}
	void Update () {
		// Below this speed the agent counts as stopped, so nothing is reported as in sight.
		if(agent.velocity.magnitude>0.05f){
			GetItemInSight();
		}
		else{
			colliderCollection.Clear();
		}
	}
}
