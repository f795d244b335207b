/*
 * While TurnLightOn(true) is set, each Update recasts rays from half a unit above the object and
 * sets Ready on the ItemGet of each item hit, after clearing the previous frame's marks. When the
 * light goes off, the marks are cleared once. Items flagged NoNeedLight are never changed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemDiscover : MonoBehaviour {

	public LayerMask CaptureMask;

	bool lightOn;
	public float LightAngle = 65f;
	public int RayCount = 11;
	public float DectectLength = 6f;

	float rayCastAngle;
	float rayCastAngleCirculer;
	Vector3 rayDir;
	Ray newRay;
	Vector3 startPos;
	Vector3 offestHeight;
	IList colliderCollection = new List<Transform>();

	// Use this for initialization
	void Start () {
		// With the defaults, front rays are 65/10 = 6.5 degrees apart and circle rays 360/21 ≈
		// 17.1 degrees apart.
		rayCastAngle = LightAngle/(RayCount - 1);
		rayCastAngleCirculer = 360f/(2*RayCount - 1);
		rayDir = Quaternion.AngleAxis(-LightAngle/2,Vector3.up) * transform.forward;
		offestHeight = new Vector3(0,.5f,0);
		startPos = transform.position + offestHeight;
		newRay = new Ray(startPos,rayDir);
	}
	
	// Update is called once per frame
	void Update () {
		if(lightOn){
			colliderCollection.Clear();
			RevealItem(false);
			GetItemInSight();
			RevealItem(true);
		}else if(colliderCollection.Count > 0){
			colliderCollection.Clear();
			RevealItem(false);
		}



	}

	void GetItemInSight(){
		startPos = transform.position + offestHeight;
		rayDir = Quaternion.AngleAxis(-LightAngle/2,Vector3.up) * transform.forward;
		newRay = new Ray(startPos,rayDir);
		colliderCollection.Clear();
		for(int i = 0 ; i < RayCount ; ++i){			
			Debug.DrawRay(startPos,rayDir*DectectLength,Color.green);
			RaycastHit hitRaycast;
			if(Physics.Raycast(newRay,out hitRaycast,DectectLength,CaptureMask)
				&& !colliderCollection.Contains(hitRaycast.transform)) 
					colliderCollection.Add(hitRaycast.transform);
			rayDir = Quaternion.AngleAxis(rayCastAngle,Vector3.up) * rayDir;
			newRay = new Ray(startPos,rayDir);
			
		}

		// The second pass casts 22 rays from straight behind in 21 steps of 360/21 degrees, so the
		// first and last rays both point back; the debug line is drawn 2 units long, but the cast
		// uses DectectLength.
		rayDir = Quaternion.AngleAxis(-180,Vector3.up) * transform.forward;
		newRay = new Ray(startPos,rayDir);
		for(int i = 0 ; i < (2 * RayCount) ; ++i){	
			Debug.DrawRay(startPos,rayDir * 2f,Color.green);
			RaycastHit hitRaycast;
			if(Physics.Raycast(newRay,out hitRaycast,DectectLength,CaptureMask)
				&& !colliderCollection.Contains(hitRaycast.transform)) 
					colliderCollection.Add(hitRaycast.transform);
			rayDir = Quaternion.AngleAxis(rayCastAngleCirculer,Vector3.up) * rayDir;
			newRay = new Ray(startPos,rayDir);
		}


	}

	void RevealItem(bool reveal){
		if(colliderCollection.Count > 0){
			foreach(Transform item in colliderCollection){
				if(!item.GetComponent<ItemGet>().NoNeedLight)
					item.GetComponent<ItemGet>().Ready = reveal;
			}
		}else{
			// With nothing collected, every child of GameItems is reset and must carry ItemGet.
			// Update clears the list before its first RevealItem(false), so that call always
			// resets all items here before the fresh hits are marked.
			Transform gameItems = GameObject.Find("GameItems").transform;
			for(int i=0; i < gameItems.childCount; ++i){
				if(!gameItems.GetChild(i).GetComponent<ItemGet>().NoNeedLight)
				gameItems.GetChild(i).GetComponent<ItemGet>().Ready = false;
			}
		}
	}

	public void TurnLightOn(bool on){
		lightOn = on;
	}
}
