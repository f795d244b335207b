using UnityEngine;

/*
 * This class is used to generating footpirnts in the scene (Magnet and Player) 
*/
public class CreateFootPrints : MonoBehaviour 
{
	public Transform Left_Foot;
	public Transform Right_Foot;
	
	public Transform Left_Anchor;
	public Transform Right_Anchor;
	
	public Transform SoundCollisionPrefab;
	
	public bool MakeStepSound = false;
	public float SoundSize = 1F;
	
	/// <summary>
	/// Holds only the most recently spawned sound sphere.
	/// </summary>
	private Transform soundSphere = null;
	
	// For level 2
	private Vector3 leftPos;
	private Vector3 rightPos;
	
	private GamePlayManager gpm;

	void Start() 
	{
		soundSphere = null;
		
		if(GameObject.Find("GameManager") != null)
		{
			gpm = GameObject.Find("GameManager").GetComponent<GamePlayManager>();
		}
	}

	/*
	 * Generate left foot and show the track for player
	 * This function is compatible with level 2
	*/
	public void PlantLeftFoot()
	{
			// Only the anchor's x and z are used; prints always sit at height 0.15.
			leftPos = new Vector3(Left_Anchor.transform.position.x, 0.15F, Left_Anchor.transform.position.z);
		
			Instantiate(Left_Foot, leftPos, transform.rotation);
		
			GenStepSound(leftPos, SoundSize);
						
			// Only the main character records hint steps; false marks a left foot.
			if(gpm != null && gpm.RecordHints && gameObject.tag == "main_character")
			{
				gpm.AddFootSteps(false, leftPos, transform.rotation);
			}
	}
	
	/*
	 * Generate right foot and show the track for player
	 * This function is compatible with level 2
	*/
	public void PlantRightFoot()
	{
			rightPos = new Vector3(Right_Anchor.transform.position.x, 0.15F, Right_Anchor.transform.position.z);
			Instantiate(Right_Foot, rightPos, transform.rotation);
		
			GenStepSound(rightPos, SoundSize);
		
			if(gpm != null && gpm.RecordHints && gameObject.tag == "main_character")
			{
				// true marks a right foot.
				gpm.AddFootSteps(true, rightPos, transform.rotation);
			}
	}
	/**
	 *
	 * Generate a sound wave for suitable buttons
	 * 
	**/
	public void FartSoundWave(float size)
	{
		// size overrides SoundSize for this one wave.
		GenStepSound(transform.position, size);
	}
	/*
	 * Generate the sound circle.
	*/
	private void GenStepSound(Vector3 genPos, float size)
	{
		// When MakeStepSound is false, footprints are silent and no sphere is spawned.
		if(MakeStepSound)
		{
			soundSphere = Instantiate(SoundCollisionPrefab, genPos, Quaternion.identity) as Transform;
			
			if(soundSphere != null)
			{
				// The prefab must have a SoundReachOut in its children.
				soundSphere.gameObject.GetComponentInChildren<SoundReachOut>().StartReachOut(size, SFXItems.step);
				soundSphere.gameObject.GetComponentInChildren<SoundReachOut>().SoundSource = transform;
			}
		}
	}
	
	void Update()
	{
	}
	
}
