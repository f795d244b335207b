using UnityEngine;

public class FollowTransform : MonoBehaviour {
    public Transform TargetToFollow;
    public Vector3 FollowerPos;
    public float Distance;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (TargetToFollow) {
            // Sits Distance behind the target along its forward, without copying its rotation. For
            // example, Distance 2 puts it 2 units behind.
            FollowerPos = TargetToFollow.position + -TargetToFollow.forward * Distance;
            transform.position = FollowerPos;
        }
	}
}
