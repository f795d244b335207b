// Stand-in for Unity's UnityEngine.Transform (engine not available here).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform par;
		internal List<Transform> kids = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 position
		{
			get { return par == null ? localPosition : par.TransformPoint(localPosition); }
			set { localPosition = par == null ? value : par.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return par == null ? localRotation : par.rotation * localRotation; }
			set { localRotation = par == null ? value : Quaternion.Inverse(par.rotation) * value; }
		}

		public Vector3 lossyScale { get { return par == null ? localScale : Vector3.Scale(par.lossyScale, localScale); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Transform root { get { return par == null ? this : par.root; } }
		public int childCount { get { return kids.Count; } }

		public Transform parent
		{
			get { return par; }
			set
			{
				Transform v = value ? value : null;
				for (Transform t = v; t != null; t = t.par)
					if (t == this)
						return;
				if (v == par)
					return;
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				Host.Change(go, delegate
				{
					if (par != null)
						par.kids.Remove(this);
					par = v;
					if (v != null)
						v.kids.Add(this);
					position = p;
					rotation = r;
					localScale = v == null ? s : Div(s, v.lossyScale);
				});
			}
		}

		public Transform GetChild(int index)
		{
			// An index outside 0 to childCount - 1 throws the list's ArgumentOutOfRangeException
			// here, where Unity throws its own exception for a child out of bounds.
			return kids[index];
		}

		public Transform FindChild(string name)
		{
			Transform t = this;
			foreach (string s in name.Split('/'))
				if ((t = t.kids.Find(k => k.name == s)) == null)
					break;
			return t;
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			p = localPosition + localRotation * Vector3.Scale(localScale, p);
			return par == null ? p : par.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (par != null)
				p = par.InverseTransformPoint(p);
			return Div(Quaternion.Inverse(localRotation) * (p - localPosition), localScale);
		}

		static Vector3 Div(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0 ? a.x : a.x / b.x, b.y == 0 ? a.y : a.y / b.y, b.z == 0 ? a.z : a.z / b.z);
		}
	}
}
