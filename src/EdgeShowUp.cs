using UnityEngine;

/**
 * Edge the walls and floors when player are close enough
**/
public class EdgeShowUp : ImageEffectBase
{	
	public float LineWidth = 0.3F;
		
	public Color RightColor;
	
	void Start()
	{
		// Makes the camera produce a depth-normals texture for this effect.
		camera.depthTextureMode = DepthTextureMode.DepthNormals;
	}
	
	void OnRenderImage (RenderTexture source, RenderTexture destination)
	{			
		// Values are pushed every frame, so Inspector edits show at once.
		material.SetColor("_Color", RightColor);
		material.SetFloat("_lineWidth", LineWidth);
		Graphics.Blit (source, destination, material);
	}
	
}
