/*
 * Lamp state machine with on, broken and off states; each Enter method sets the light and
 * material, and Update sends every frame to the matching state's update. While on, it sweeps a fan
 * of raycasts each frame and keeps the transforms they hit, which other code queries through
 * IsStuffInside. The Enter methods are called from outside, mostly by the linked LampSwitchFSM;
 * entering broken also disables that switch, and the broken state then flashes the lamp and its
 * wires in a repeating bolt effect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class LampFSM : MonoBehaviour {
	public Transform Switch;
	public LampState currentState;

	public float DetectLength = 2.0f;
	public float LightAngle = 360.0f;
	public Transform LampCollider;
	public GameObject CircularLight;
	public GameObject BrokenFXPrefab;
	public Transform FXAnchor;
	public Material LightOn;
	public Material LightOff;
	
	public LayerMask CaptureMask;

	private bool genBoltPause;
	/// <summary>
	/// Filled only while on and rebuilt every frame, so it holds only this frame's hits; off and
	/// broken empty it.
	/// </summary>
	private IList colliderList = new List<Transform>();
	private int rayCount = 40;
	private float seg;
	private float rayCastAngle;
	private LampSwitchFSM switchFSM;
	private Vector3 startPos, rayDir;
	private float duration = 2.5f;
	private Ray newRay;
	private GameObject reaLight;


	// Use this for initialization
	void Start () {
		reaLight = BasicHelper.FindAnyChildren(transform, "search_light_circular").gameObject;
		reaLight.GetComponent<Light2D>().LightDetail = Light2D.LightDetailSetting.Rays_200;
		switchFSM = Switch.GetComponent<LampSwitchFSM>();

		// The ray origin is taken once here, at height 1.
		startPos = new Vector3(transform.position.x, 1, transform.position.z);
		// Angle between rays: with LightAngle 360 and 40 rays it is 360/39, about 9.23 degrees, so
		// the fan runs from -180 to +180 and the first and last rays coincide.
		rayCastAngle = LightAngle / (rayCount - 1);
	}

	public bool IsStuffInside(Transform stuff){
		return colliderList.Contains(stuff);
	}

	void CollectCollider(){
		colliderList.Clear();
		rayDir = Quaternion.AngleAxis(-(LightAngle/2), 	Vector3.up) * transform.forward;
		newRay = new Ray(startPos, rayDir);
		for(int i=0; i < rayCount; i++){
			RaycastHit hit;


			if (Physics.Raycast(newRay, out hit, DetectLength,CaptureMask)){
				colliderList.Add(hit.transform);

			}
			Debug.DrawRay(startPos, rayDir * DetectLength, Color.green);
			rayDir = Quaternion.AngleAxis(rayCastAngle , Vector3.up) * rayDir;
			newRay = new Ray(startPos, rayDir);
		}
	}

	public void LampOn_Enter(){
		CircularLight.SetActive(true);
		
		renderer.material = LightOn;
		
		currentState = LampState.on;
	}
	void LampOn_Update(){
		// Restores the on visuals when currentState was set directly instead of through
		// LampOn_Enter.
		if(!CircularLight.activeSelf){
			CircularLight.SetActive(true);
			renderer.material = LightOn;
		}
		CollectCollider();
	}
	void LampOn_Leave(){
		
	}
	
	public void LampBroken_Enter(){
		CircularLight.SetActive(false);
		
		renderer.material = LightOff;

		switchFSM.DisableSwitch(true);
		switchFSM.DrawElectronicWires(false);
		colliderList.Clear();


		currentState = LampState.broken;
	}
	void LampBroken_Update(){
		if(CircularLight.activeSelf){
			CircularLight.SetActive(false);
			renderer.material = LightOff;
		}
		// Each bolt spawns the broken FX and lights the lamp and wires for 0.35 seconds through
		// TurnOffLightMat, then waits duration, 2.5 seconds, before the next one.
		if(!genBoltPause){
			Instantiate(BrokenFXPrefab, FXAnchor.position, Quaternion.identity);
			renderer.material = LightOn;
			switchFSM.DrawElectronicWires(true);
			genBoltPause = true;
			StartCoroutine(TurnOffLightMat());
		}
		if(genBoltPause){
			seg += Time.deltaTime / duration;
			if(seg >= 1){
				seg = 0;
				genBoltPause = false;
			}
		}
	}
	void LampBroken_Leave(){
		
	}
	public void LampOff_Enter(){
		CircularLight.SetActive(false);
		renderer.material = LightOff;
		colliderList.Clear();

		currentState = LampState.off;
	}
	void LampOff_Update(){
		if(CircularLight.activeSelf){
			CircularLight.SetActive(false);
			renderer.material = LightOff;
		}
	}
	void LampOff_Leave(){
		
	}

	private IEnumerator TurnOffLightMat(){
		yield return new WaitForSeconds(0.35f);
		renderer.material = LightOff;
		switchFSM.DrawElectronicWires(false);
	}

	// Update is called once per frame
	void Update () {
		switch(currentState){			
		case LampState.on:
			LampOn_Update();
			break;
		case LampState.broken:
			LampBroken_Update();
			break;
		case LampState.off:
			LampOff_Update();
			break;
		default:
			break;
		}
	}
}
