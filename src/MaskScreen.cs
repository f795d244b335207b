using UnityEngine;

/*
 * This is for solving the problem when uv mapping 
 * 
 * Now we don't use outline at all but reverse the uv mapping uv becuase bug we don't know till now 
 * But somehow we found that if we reverse horrizontal translation then everthing is normal 
 * we reverse it back and it still works, just like that, o never mind it.
*/
public class MaskScreen : ImageEffectBase {
	
	public Camera Mask_cam;
	
	/// <summary>
	/// Sent to the shader as _Reverse on every blit.
	/// </summary>
	public float Reverse_uv = 0;
	
    RenderTexture overlay_mask;

    
    void Start()
    {
        camera.depthTextureMode = DepthTextureMode.DepthNormals;
        // Sized to the screen once at Start; not resized afterwards.
        overlay_mask = new RenderTexture(Screen.width, Screen.height, 16);
		overlay_mask.Create();
		Mask_cam.targetTexture = overlay_mask;
    }

    void OnDestroy()
    {
		overlay_mask.Release();
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
		// Reassigned before each blit so the mask camera keeps rendering into overlay_mask.
		Mask_cam.targetTexture = overlay_mask;
        material.SetTexture("_Mask", overlay_mask);
		material.SetFloat("_Reverse", Reverse_uv);
		Graphics.Blit(source, destination, material);
    }
}
