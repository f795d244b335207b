/*
 * Recruits prisoners that touch this object, by trigger or by collision, into the follower chain
 * kept by GameMechanism. Each newcomer starts following gm.LastFellow(), and it is added to the
 * fellow list only if it also has a CreateAFollower component.
 */
using UnityEngine;

public class FollowOrderController : MonoBehaviour {

    GameMechanism gm;
    Transform lastFollower;

	// Use this for initialization
	void Start () {
        gm = GameObject.Find("GameManager").GetComponent<GameMechanism>();
        lastFollower = transform;
	}

    void OnTriggerEnter(Collider obj) {
        if (obj.gameObject.GetComponent<FollowATarget>()) {
            // Prisoners already in the fellow list are skipped, so repeated contacts do not
            // restart following.
            if (!gm.IsContainFellow(obj.transform)) {
                lastFollower = gm.LastFellow();
                obj.gameObject.GetComponent<FollowATarget>().StartFollowing(lastFollower);
                if (obj.gameObject.GetComponent<CreateAFollower>()) {
                    gm.AddFellow(obj.transform);
                }
                
            }
        }
    }

    /// <summary>
    /// Same recruitment as OnTriggerEnter, for non-trigger collisions.
    /// </summary>
    void OnCollisionEnter(Collision obj) {
        if (obj.gameObject.GetComponent<FollowATarget>()) {
            if (!gm.IsContainFellow(obj.transform)) {
                lastFollower = gm.LastFellow();
                obj.gameObject.GetComponent<FollowATarget>().StartFollowing(lastFollower);
                if (obj.gameObject.GetComponent<CreateAFollower>()) {
                    gm.AddFellow(obj.transform);
                }

            }
        }
    }

	// Update is called once per frame
	void Update () {
	}
   
}
