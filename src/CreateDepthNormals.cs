using UnityEngine;


// Used to create normal and depth buffer
public class CreateDepthNormals : MonoBehaviour {
	
	private RenderTexture depthNormalTexture = null;
	private Camera theCam;
	private GameObject shaderCamera;
	
	/// <summary>
	/// Both objects are rebuilt by the next OnPreRender.
	/// </summary>
	void OnDisable(){
		if (shaderCamera != null)
		{
			DestroyImmediate(shaderCamera);
		}
		if (depthNormalTexture != null)
		{
			RenderTexture.ReleaseTemporary(depthNormalTexture);
			depthNormalTexture = null;
		}
	}
	void OnPreRender()
	{
		
		// skip when disabled or inactive
		if (!enabled || !gameObject.activeSelf)
			return;
		
		// cache the camera component - might be faster
		if (theCam == null)
			theCam = GetComponent<Camera>();
		
		// make temporary rendertexture
		if (depthNormalTexture == null){
			// Sized once at first render; later camera size changes do not reallocate it.
			depthNormalTexture = RenderTexture.GetTemporary(theCam.pixelWidth,  theCam.pixelHeight,16 );
		}
		
		// also make an camera that renders depth only
		if (!shaderCamera)
		{
			// use the hide flags, this way we do not see it in the scene hierarchy
			shaderCamera = new GameObject("DepthNormalCamera", typeof(Camera));
			// Disabled so it renders only through RenderWithShader below.
			shaderCamera.camera.enabled = false;
			shaderCamera.hideFlags = HideFlags.HideAndDontSave;
		}
		
		
		Camera cam = shaderCamera.camera;
		cam.CopyFrom(theCam);
		cam.backgroundColor = new Color(0,0,0,0);
		cam.clearFlags = CameraClearFlags.SolidColor;
		cam.targetTexture = depthNormalTexture;
		// Cleared to transparent black each frame, so uncovered pixels read as zero.
		cam.depth = -2;
						
		Shader depthShader = Shader.Find("Hidden/Camera-DepthNormalTexture");		
		cam.RenderWithShader(depthShader, string.Empty); // null or string.empty doesnt matter here
		
		// Published globally so any shader sampling _CameraDepthNormalsTexture gets this frame's
		// result.
		Shader.SetGlobalTexture("_CameraDepthNormalsTexture", depthNormalTexture);
	}
	
	void Update()
	{		    
	}
}
