/*
 * Latches a flag once the main character stays in this trigger during play while every listed
 * sliding door is closed; an end point also needs fewer fellows than allies plus one. The flag is
 * never cleared here and is read through NoWayOut.
 */
using UnityEngine;

public class ClosedZone : MonoBehaviour {
	public Transform[] SlidingDoors;
	public bool EndPoint;
	bool noWayOut = false;
	GameMechanism gm;
	GamePlayManager gpm;

	// Use this for initialization
	void Start () {
		// Both managers come from the object named GameManager.
		gm = GameObject.Find ("GameManager").GetComponent<GameMechanism> ();
		gpm = GameObject.Find ("GameManager").GetComponent<GamePlayManager> ();
	}

	void OnTriggerEnter(Collider self){

	}
	
	void OnTriggerStay(Collider self){
		if (gpm.CurrentGameState == GameState.Playing) {
			if (!EndPoint) {
				if (self.transform == gpm.GetMainCharacter() && AllWayClosed ()) {
					noWayOut = true;
				}
			} else {
				if (self.transform == gpm.GetMainCharacter() && AllWayClosed () && gm.FellowList.Count < gm.Allies.Length + 1) {
					noWayOut = true;
				}
			}
		}
	}

	public bool NoWayOut(){
		return noWayOut;
	}

	void OnTriggerExit(Collider self){

	}

	bool AllWayClosed(){
		bool AllClosed = true;
		// An empty SlidingDoors array counts as all closed.
		foreach (Transform door in SlidingDoors) {
			if(door.GetComponent<LeverDoorFSM>().sState != SlidingDoorState.closed){
				AllClosed = false;
			}
		}
		return AllClosed;
	}

	// Update is called once per frame
	void Update () {
	
	}
}
