// Stand-in for Behavior Designer's Behavior, BehaviorTree and shared variables (Behavior Designer not available here).
using System.Collections.Generic;
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime
{
	public abstract class SharedVariable
	{
	}

	public abstract class SharedVariable<T> : SharedVariable
	{
		public T Value { get; set; }
	}

	public class SharedFloat : SharedVariable<float>
	{
	}

	public class SharedQuaternion : SharedVariable<Quaternion>
	{
	}

	public class SharedTransform : SharedVariable<Transform>
	{
	}

	public class SharedVector3 : SharedVariable<Vector3>
	{
	}

	public abstract class Behavior : MonoBehaviour
	{
		public List<Task> tasks = new List<Task>();
		public bool startWhenEnabled = true;
		bool awoken;
		bool running;
		bool taskStarted;
		int index;

		void Start()
		{
			if (startWhenEnabled) EnableBehavior();
		}

		public void EnableBehavior()
		{
			if (!awoken)
			{
				awoken = true;
				foreach (Task t in tasks)
				{
					t.gameObject = gameObject;
					t.transform = transform;
					t.OnAwake();
				}
			}
			running = true;
		}

		public void DisableBehavior(bool pause = false)
		{
			running = false;
			if (pause) return;
			if (taskStarted) tasks[index].OnEnd();
			taskStarted = false;
			index = 0;
		}

		void Update()
		{
			if (!running || tasks.Count == 0) return;
			Task t = tasks[index];
			if (!taskStarted)
			{
				taskStarted = true;
				t.OnStart();
			}
			if (t.OnUpdate() == TaskStatus.Running) return;
			t.OnEnd();
			taskStarted = false;
			// Runs the task list in order and loops without end, unlike Behavior Designer, which
			// walks a task tree and stops when it completes unless set to restart.
			index = (index + 1) % tasks.Count;
		}
	}

	public class BehaviorTree : Behavior
	{
	}
}
