/*
 * Renders three cameras into textures of their own and gives them to this object's material as
 * _MainTex, _Mask and _Hidden each frame.
 */
using UnityEngine;

public class GetCamRenderBuffer : MonoBehaviour 
{
	public Camera CamSurface;
	public Camera CamMask;
	public Camera CamHidden;
	
	private RenderTexture surface;
	private RenderTexture mask;	
	private RenderTexture hidden;
	
	void Start () 
	{
		int x = Screen.width;
		int y = Screen.height;
		
		float ratio = (float)x/(float)y;
		
		// Caps the texture height at 800 and keeps the screen ratio; for example 1920×1080 becomes
		// 1422×800.
		if(y > 800)
		{
			y = 800;
			x = Mathf.RoundToInt(y * ratio);
		}
		
		surface = new RenderTexture(x, y, 16);
		mask = new RenderTexture(x, y, 16);
		hidden = new RenderTexture(x, y, 16);
		
		surface.Create();
		mask.Create();
		hidden.Create();
		
		CamSurface.targetTexture = surface;
		CamMask.targetTexture = mask;
		CamHidden.targetTexture = hidden;
		
	}
	
	void OnDestroy()
	{
		surface.Release();
		mask.Release();
		hidden.Release();
	}
	
	void Update () 	
	{	
		// The aspect follows the current screen each frame, while the textures keep the size
		// chosen in Start.
		CamSurface.aspect = (float)Screen.width/(float)Screen.height;
		CamMask.aspect = (float)Screen.width/(float)Screen.height;
		CamHidden.aspect = (float)Screen.width/(float)Screen.height;
		
		CamSurface.targetTexture = surface;
		CamMask.targetTexture = mask;
		CamHidden.targetTexture = hidden;
		
		transform.renderer.material.SetTexture("_MainTex", surface);
		transform.renderer.material.SetTexture("_Mask", mask);
		transform.renderer.material.SetTexture("_Hidden", hidden);
	}
}
