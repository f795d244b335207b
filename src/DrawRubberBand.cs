using UnityEngine;

/**
 * Draw a rubber band between two positions.
 * Usage: Pass two Vector 3, then set draw to true.
**/
public class DrawRubberBand : MonoBehaviour 
{
	public Material LineMat;
	
	/// <summary>
	/// Stays set until DrawNow(false); it is not cleared per frame.
	/// </summary>
	private bool draw;
	
	// Two positions
	private Vector3 pA;
	private Vector3 pB;

	void Start () 	
	{		
	}	
	
	private void CreateMat()
	{
		// Built only when no material is assigned; hidden and never saved.
		if(!LineMat)
		{
			LineMat = new Material( "Shader \"Lines/Colored Blended\" {" +
							"SubShader { Pass { " +
							"    Blend SrcAlpha OneMinusSrcAlpha " +
							"    ZWrite Off Cull Off Fog { Mode Off } " +
							"    BindChannels {" +
							"      Bind \"vertex\", vertex Bind \"color\", color }} } }" );
			LineMat.hideFlags = HideFlags.HideAndDontSave;
            LineMat.shader.hideFlags = HideFlags.HideAndDontSave;
		}
    }
	
	/**
	 *
	 * Two parameters for pass the position from main character and mine
	 * 
	**/
	public void InsertPoints(Vector3 p1, Vector3 p2)
	{
		pA = p1;
		pB = p2;
	}
	
	/**
	 *
	 * Tell the system to draw the rubblr band in this frame
	 * 
	**/
	public void DrawNow(bool on)
	{		
		draw = on;
	}
		
	void Update () 	
	{
		// Debug 
		Debug.DrawLine(pA, pB);
	}
	
    void OnPostRender() 
    {
    	if(draw)
    	{
	    	CreateMat();
	        GL.PushMatrix();
	        LineMat.SetPass(0);
	        // LoadOrtho makes coordinates viewport-space 0..1, so pA and pB must already be in
	        // that space.
	        GL.LoadOrtho();
			
	        GL.Begin(GL.LINES);
			GL.Color(Color.black);
			
	        GL.Vertex3(pA.x, pA.y, pA.z);
	        GL.Vertex3(pB.x, pB.y, pB.z);
	        GL.End();
	        GL.PopMatrix();
    	}
    }
}
