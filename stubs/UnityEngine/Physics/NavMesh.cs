// Stand-in for Unity's UnityEngine.NavMesh, NavMeshAgent, NavMeshPath and NavMeshHit (engine not available here).
using System;

namespace UnityEngine
{
	// The whole floor counts as walkable: a sample is the point itself.
	public static class NavMesh
	{
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int allowedMask)
		{
			hit = new NavMeshHit { position = sourcePosition };
			return true;
		}
	}

	public struct NavMeshHit
	{
		public Vector3 position { get; set; }
	}

	public sealed class NavMeshPath
	{
		public Vector3[] corners { get; internal set; }

		public NavMeshPath()
		{
			corners = new Vector3[0];
		}
	}

	// Walks straight to the destination on the flat floor (keeping its height), turning towards
	// where it goes. Stop() (or disabling) drops the path; SetDestination starts a new one.
	public sealed class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f, angularSpeed = 120, stoppingDistance;
		public bool autoRepath = true, updatePosition = true;
		public int walkableMask = -1;
		public Vector3 velocity { get; set; }
		public Vector3 destination { get; private set; }
		public bool hasPath { get; private set; }

		public bool SetDestination(Vector3 target)
		{
			destination = target;
			hasPath = true;
			return true;
		}

		public void Stop()
		{
			hasPath = false;
			velocity = Vector3.zero;
		}

		public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
		{
			path.corners = new Vector3[] { transform.position, targetPosition };
			return true;
		}

		// A disabled agent leaves the mesh and loses its path.
		void OnDisable()
		{
			Stop();
		}

		void Update()
		{
			velocity = Vector3.zero;
			float dt = Time.deltaTime;
			if (!hasPath || !updatePosition || dt <= 0)
				return;
			Vector3 pos = transform.position, to = destination - pos;
			to.y = 0;
			float left = to.magnitude;
			if (left > Math.Max(stoppingDistance, 0.001f))
			{
				float step = Math.Min(speed * dt, left - stoppingDistance);
				velocity = to / left * (step / dt);
				transform.position = pos + to / left * step;
				transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(to), angularSpeed * dt);
				left -= step;
			}
			if (left <= Math.Max(stoppingDistance, 0.001f))
				hasPath = false;
		}
	}
}
