// Stand-in for Unity's Renderer, MeshRenderer, SkinnedMeshRenderer and LineRenderer: they keep values and draw nothing.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		Material mat;
		int matOwner;

		// Like Unity, the first get gives this renderer its own copy (a clone has another instance id).
		public Material material
		{
			get
			{
				if (mat != null && matOwner != GetInstanceID())
				{
					mat = new Material(mat);
					matOwner = GetInstanceID();
				}
				return mat;
			}
			set
			{
				mat = value;
				matOwner = 0;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Transform rootBone;
	}

	public sealed class LineRenderer : Renderer
	{
		public void SetVertexCount(int count)
		{
		}

		public void SetPosition(int index, Vector3 position)
		{
		}

		public void SetWidth(float start, float end)
		{
		}
	}
}
