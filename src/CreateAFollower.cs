using UnityEngine;

public class CreateAFollower : MonoBehaviour {
	public float FollowDistance = 0.6f;

	// The point behind this character where its follower walks to.
	public Vector3 GetFollowerPos() {
		return transform.position - transform.forward * FollowDistance;
	}
}
