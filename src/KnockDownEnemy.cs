/*
 * Component that tests each collision's other collider against physics layer 11.
 */
using UnityEngine;

public class KnockDownEnemy : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void OnCollisionEnter (Collision col) {
		if(col.collider.gameObject.layer == 11){
		}
	}

	void Update () {
	
	}
}
