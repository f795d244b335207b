// Stand-in for Behavior Designer's Task, Action, Conditional, TaskStatus and task attributes (Behavior Designer not available here).
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
	public enum TaskStatus
	{
		Failure,
		Success,
		Running
	}

	public abstract class Task
	{
		public GameObject gameObject;
		public Transform transform;

		public virtual void OnAwake()
		{
		}

		public virtual void OnStart()
		{
		}

		public virtual TaskStatus OnUpdate()
		{
			return TaskStatus.Success;
		}

		public virtual void OnEnd()
		{
		}

		public virtual void OnReset()
		{
		}
	}

	public abstract class Action : Task
	{
	}

	public abstract class Conditional : Task
	{
	}

	/// <summary>
	/// These attributes discard their argument, unlike Behavior Designer's, which keep it for the
	/// editor.
	/// </summary>
	public class TaskCategoryAttribute : System.Attribute
	{
		public TaskCategoryAttribute(string category)
		{
		}
	}

	public class TaskDescriptionAttribute : System.Attribute
	{
		public TaskDescriptionAttribute(string description)
		{
		}
	}

	public class TaskIconAttribute : System.Attribute
	{
		public TaskIconAttribute(string iconPath)
		{
		}
	}

	public class TooltipAttribute : System.Attribute
	{
		public TooltipAttribute(string tooltip)
		{
		}
	}
}
