/*
 * Behavior-tree condition whose result depends only on whether either shared transform slot holds
 * an object; the empty awake and start hooks leave each tick to re-check both slots.
 */
using UnityEngine;
using BehaviorDesigner;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks.Movement
{
    [TaskCategory("GH_Projects")]
    [TaskDescription("Check to see if the there's a lamp off")]
    public class GHCheckLamp : Conditional
    {
		public SharedTransform LampSwitch;
		public SharedTransform Lamp;

		public bool reverseBool;
        

        public override void OnAwake()
        {
		}

		public override void OnStart()
		{
		}

		// Returns success if a lamp or its switch is set, inverted by reverseBool
		public override TaskStatus OnUpdate()
		{
			if (LampSwitch.Value != null  || Lamp.Value != null) 
			{
				if (reverseBool) 
				{ return TaskStatus.Failure; } 
				else 
				{ return TaskStatus.Success; }
				
			} 
			else 
			{
				// With both slots empty, setting reverseBool turns the default failure into
				// success.
				if (reverseBool) { return TaskStatus.Success; } 
				else { return TaskStatus.Failure; }
				
			}
		}
    }
}
