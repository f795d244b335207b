using UnityEngine;

/*
 * This is for solving the problem when uv mapping 
 * 
 * Now we don't use outline at all but reverse the uv mapping uv becuase bug we don't know till now 
 * But somehow we found that if we reverse horrizontal translation then everthing is normal 
 * we reverse it back and it still works, just like that, o never mind it.
*/
public class OverlayScreen : ImageEffectBase {
	
	public Camera Outline_color;
	
	/// <summary>
	/// Sent to the shader as _Reverse on every blit.
	/// </summary>
	public float Reverse_uv = 0;
	
    RenderTexture overlay_color;

    
    void Start()
    {
        camera.depthTextureMode = DepthTextureMode.DepthNormals;
        // Sized to the screen once at Start; not resized afterwards.
        overlay_color = new RenderTexture(Screen.width, Screen.height, 16);
		overlay_color.Create();
		Outline_color.targetTexture = overlay_color;
    }

    void OnDestroy()
    {
		overlay_color.Release();
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
		// Reassigned before each blit so the outline camera keeps rendering into overlay_color.
		Outline_color.targetTexture = overlay_color;
        material.SetTexture("_Outline", overlay_color);
		material.SetFloat("_Reverse", Reverse_uv);
		Graphics.Blit(source, destination, material);
    }
}
