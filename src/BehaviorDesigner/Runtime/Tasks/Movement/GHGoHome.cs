using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Movement
{
	[TaskIcon("Assets/Behavior Designer Movement/Editor/Icons/{SkinColor}MoveTowardsIcon.png")]
	[TaskCategory("Movement")]
	[TaskDescription("Move towards the specified position. The position can either be specified by a transform or position. " +
		"If the transform is used then the position will not be used.")]
	public class GHGoHome : Action
	{
        public SharedQuaternion OriginalRotation;
		[Tooltip("The speed of the agent")]
		public SharedFloat speed;
		public SharedFloat angularSpeed;
		[Tooltip("The agent has arrived when the square magnitude is less than this value")]
		public float arriveDistance = 0.01f;

		[Tooltip("Where the home is")]
		public Transform Home;

		public bool UseHearing;
		[Tooltip("The returned object that is heard")]
		public SharedTransform objectHeard;
        public SharedVector3 objectHeardLastPos;
		
        public bool ReverseBool;
        
	    private Vector3 homePos;
		private UnityEngine.NavMeshAgent navMeshAgent;
		private GuardAnimationStates animStates;
	    private bool turning;

		private Transform _thisTransform;
		private GuardAIManager gAI;
		private GuardLightDetection glDetect;

		private UnityEngine.NavMeshPath path;

		/// <summary>
		/// Degrees per second for RotateTowards: at 300, a 90-degree turn takes 0.3 s.
		/// </summary>
		private float damping = 300; // Damping speed for the smooth turning

		public override void OnAwake()
		{
            navMeshAgent = gameObject.GetComponent<UnityEngine.NavMeshAgent>();
            OriginalRotation.Value = transform.GetComponent<GuardAIManager>().OriginalRotation;
            _thisTransform = transform;
		}

		// Seek to the specified position
		public override void OnStart()
		{
			turning = false;
			animStates = _thisTransform.GetComponent<GuardAnimationStates>();
			gAI = _thisTransform.GetComponent <GuardAIManager> ();
			glDetect = _thisTransform.GetComponent<GuardLightDetection>();
			// Home keeps the guard's own height, so the arrival distance depends only on x and z.
			homePos = new Vector3(Home.position.x, _thisTransform.position.y, Home.position.z);
			navMeshAgent.speed = speed.Value;
			animStates.ChangeAnimStates(GuardAnimationStates.States.walking_patrol);
			navMeshAgent.enabled = true;
			navMeshAgent.angularSpeed = angularSpeed.Value;
			navMeshAgent.SetDestination(homePos);
			glDetect.ActivateFaceUI(GuardFaceIcon.happy);
		}

		// Go towards the target transform position
		public override TaskStatus OnUpdate()
		{
            OriginalRotation.Value = gAI.OriginalRotation;

			// The path is recalculated every frame so a locked door on the way is noticed. A
			// non-zero point from CheckLockedDoorOnThePath becomes the goal instead of home;
			// Vector3.zero means none.
			path = new UnityEngine.NavMeshPath();
			navMeshAgent.CalculatePath (homePos, path);

			Vector3 doorPos = gAI.CheckLockedDoorOnThePath (path);

			if (doorPos != Vector3.zero) {
				navMeshAgent.SetDestination (doorPos);
			} else {
				navMeshAgent.SetDestination(homePos);
			}

			// Sight is checked before hearing, so seeing the player wins and ends the trip with
			// Success.
			if (glDetect.GetTargetInSight()) {
				glDetect.ActivateFaceUI(GuardFaceIcon.exclamation);
				return TaskStatus.Success;
			}
			// Hearing stores where the sound came from and returns Failure, so the tree can tell
			// it apart from sight.
			if (UseHearing && gameObject.GetComponent<SoundDetector>().IsHeardSomthing()){
				objectHeardLastPos.Value = gameObject.GetComponent<SoundDetector>().HeardPos();
				gameObject.GetComponent<GuardLightDetection>().ActivateFaceUI(GuardFaceIcon.question);
				return TaskStatus.Failure;
			}
			
			if (!turning) { // Don't compute the distance if the guard has already reached the home position
				// homePos is the position of the home's GameObject
				float dist = Vector3.Distance(_thisTransform.position, homePos);
				if (dist <= arriveDistance){ // If the guard has arrived home position...
					turning = true; // Start rotate to follow the home's rotation 

				}

			}

			if (turning) { // After reaching the position...
				// Turn smoothly to the look at the target rotations
				_thisTransform.rotation = Quaternion.RotateTowards(_thisTransform.rotation, OriginalRotation.Value, damping * Time.deltaTime);
				
				// Stop turning after reaching the target
				float angle = Quaternion.Angle(_thisTransform.rotation, OriginalRotation.Value);
				// The turn ends within 0.1 degree of OriginalRotation, which is reread from
				// GuardAIManager each frame.
				if (angle < 0.1f) {
					turning = false;
					return TaskStatus.Success;
				}
			}
			
			gAI.ChangeAnimBySpeed();
			return TaskStatus.Running;
		}
		
		public override void OnReset()
		{
			arriveDistance = 0.1f;
            turning = false;
		}
		
		/// <summary>
		/// The agent is active only while this task runs; OnStart enables it again.
		/// </summary>
		public override void OnEnd()
		{
			// Stop moving the NavMeshAgent if it is still active
			navMeshAgent.enabled = false;
		}
		
	}
}
