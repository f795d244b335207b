/*
 * Finds the nearest child of the doors object at Start and, on request, registers it as a main
 * locked door and locks it.
 */
using UnityEngine;
using System.Collections;

public class PrisonStore : MonoBehaviour {
	
	public Transform Prison;
	public Transform Door;
	// Use this for initialization
	void Start () 
	{
		Transform doorsRoot = GameObject.Find("doors").transform;
		Transform[] doors = new Transform[doorsRoot.childCount];
		
		
		for(int i = 0;i<doorsRoot.childCount;++i)
		{
			doors[i] = doorsRoot.GetChild(i);
		}
		
		// The nearest door to this object, chosen by BasicHelper.GetClosestTarget.
		Door = BasicHelper.GetClosestTarget(this.transform.position, doors);
	}

	public void SetRealMainDoor()
	{
		if(Prison!=null)
		{
			StartCoroutine(this.SetMainDoor());
		}
	}
	/// <summary>
	/// Runs once per frame until MainLockedDoorList holds as many entries as there are Allies,
	/// adding Door again and relocking its OpenDoors on each pass.
	/// </summary>
	IEnumerator SetMainDoor()
	{
		while(GameObject.Find("GameManager").GetComponent<GamePlayManager>().MainLockedDoorList.Count < GameObject.Find("GameManager").GetComponent<GameMechanism>().Allies.Length)
		{
			if(Door!=null)
			{
				GameObject.Find("GameManager").GetComponent<GamePlayManager>().MainLockedDoorList.Add(Door);
				print ("Main Door: " + Door.name);
			}
			
			if(Door!=null)
			{
				Door.GetComponentInChildren<OpenDoors>().Locked = true;
			}
			yield return null;
		}
	}
	// Update is called once per frame
	void Update ()
	{
	}
}
