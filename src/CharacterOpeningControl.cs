/*
 * Sends the character to RedSpot through its NavMeshAgent when GoToTheSpot is called, and each
 * frame derives its actual speed from movement since the last frame to choose the idle or sneaking
 * animation and set the footprint SoundSize.
 */
using UnityEngine;

public class CharacterOpeningControl : MonoBehaviour {
	

	public Transform RedSpot;
	


	NavMeshAgent agent;
	
	void  Start (){
		agent = GetComponent<NavMeshAgent>();
		previousPosition = transform.position;
	}
	public void GoToTheSpot ()
	{
		agent.SetDestination (RedSpot.position);
	}


	public float curSpeed;
	public float LowSpeed;
	public float HighSpeed;

	Vector3 previousPosition;

	//Current Speed -
	private void RunCurrentSpeed ()
	{


		Vector3 curMove = transform.position - previousPosition;
		// A zero deltaTime, such as while paused, would otherwise divide by zero.
		if (Time.deltaTime != 0) {
			curSpeed = curMove.magnitude / Time.deltaTime;
		} else {
			curSpeed = 0f;
		}
		
		previousPosition = transform.position;
		
		if (curSpeed < 0.2f) {
			animation.CrossFade("idle", 0.5f);
			GetComponent<CreateFootPrints>().SoundSize = 0.1f;

		} else {
			var lerpValue = 1f/HighSpeed;
			// Mathf.Lerp clamps t to 0..1, so with HighSpeed 4 and curSpeed 2, t is 0.5, giving
			// animation speed 1.0 and footprint 1.05.
			var speedForAnimation = Mathf.Clamp(Mathf.Lerp(0.5f, 1.5f, lerpValue*curSpeed), 0f, 1.5f);
			animation["sneaking"].speed = speedForAnimation;
			
			var footprint = Mathf.Clamp(Mathf.Lerp(0.1f, 2f, lerpValue*curSpeed), 0f, 2f);
			GetComponent<CreateFootPrints>().SoundSize = footprint;
			
			
			animation.CrossFade("sneaking", 0.5f);


		}
	}
	
	void  Update (){

		RunCurrentSpeed ();

	}
}
