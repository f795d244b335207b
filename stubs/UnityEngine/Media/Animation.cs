// Stand-in for Unity's Animation, AnimationState and PlayMode: named states that keep what plays, no poses.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum PlayMode
	{
		StopSameLayer,
		StopAll
	}

	public sealed class AnimationState : TrackedReference
	{
		public string name;
		public bool enabled;
		public float speed = 1;
		public int layer;

		internal AnimationState Copy()
		{
			return (AnimationState)MemberwiseClone();
		}

		// A mixing transform only masks the sampled pose, and no pose is sampled here.
		public void AddMixingTransform(Transform mix)
		{
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> list = new List<AnimationState>();
		int owner;

		// Instantiate copies the list, not its states: a clone (another instance id) copies them on first use.
		List<AnimationState> states
		{
			get
			{
				if (owner != GetInstanceID())
				{
					list = list.ConvertAll(s => s.Copy());
					owner = GetInstanceID();
				}
				return list;
			}
		}

		// States are made on first use of their name (clips are editor data).
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s = states.Find(x => x.name == name);
				if (s == null)
				{
					s = new AnimationState();
					s.name = name;
					states.Add(s);
				}
				return s;
			}
		}

		public bool isPlaying
		{
			get { return states.Exists(s => s.enabled); }
		}

		// Plays the default state, which is the first one made.
		public bool Play()
		{
			if (states.Count == 0)
				return false;
			CrossFade(states[0].name, 0);
			return true;
		}

		// The fade is instant: the state plays at full weight at once.
		public void CrossFade(string animation, float fadeLength, PlayMode mode = PlayMode.StopSameLayer)
		{
			AnimationState s = this[animation];
			foreach (AnimationState o in states)
			{
				if (mode == PlayMode.StopAll || o.layer == s.layer)
					o.enabled = false;
			}
			Blend(animation, 1);
		}

		public void Blend(string animation, float targetWeight = 1)
		{
			AnimationState s = this[animation];
			s.enabled = true;
		}

		public void Stop()
		{
			foreach (AnimationState s in states)
				s.enabled = false;
		}

		public IEnumerator GetEnumerator()
		{
			return states.GetEnumerator();
		}
	}
}
