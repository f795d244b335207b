// Stand-in for 2DVLS's Light2D: holds its settings, casts no light.
using UnityEngine;

public class Light2D : MonoBehaviour
{
	public enum LightDetailSetting
	{
		Rays_100,
		Rays_200
	}

	public LightDetailSetting LightDetail;
}
