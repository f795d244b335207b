/*
 * Makes a recruited prisoner chase a slot behind its leader on the NavMesh and drop out when it
 * strays too far. StartFollowing sets the leader and layers; on the first recruitment it also
 * switches the HP UI, revives the prisoner and disables its behavior tree and SoundDetector. Each
 * frame Update matches the animation to agent speed and re-targets the slot from the leader's
 * CreateAFollower, at most once per pause window. When the DoorDetector reports a locked door, the
 * path is raycast and the agent stops just short of that door.
 */
using UnityEngine;
using System.Collections;

public class FollowATarget : MonoBehaviour {

    public float Smooth;
    public float RotationForce = 2.0f;
    /// <summary>
    /// Length in seconds of the window after each SetDestination during which no new destination is
    /// issued.
    /// </summary>
    private float pauseTime = 0.1f;
    public Transform pLeader;
    private PrisonAnimStates pAnim;
    public bool OutOfJail;
    private NavMeshAgent agent;
    /// <summary>
    /// Fraction of the current pause window elapsed; it is reset to 0 once it reaches 1.
    /// </summary>
    private float seg;
    private bool pause;
    private GameMechanism gm;
    private DoorDetector dDetector;
    public LayerMask DoorMask;
    private Vector3 rayDir;
    private Ray newRay;
    Quaternion rotation;

    private Vector3 targetPos;

    
	// Use this for initialization
	void Start () {
        pAnim = transform.GetComponent<PrisonAnimStates>();
        agent = GetComponent<NavMeshAgent>();
        gm = GameObject.Find("GameManager").GetComponent<GameMechanism>();
        dDetector = GetComponent<DoorDetector>();
	}

    public void StartFollowing(Transform leader) {
        pLeader = leader;
        BasicHelper.SetLayerRecursively(gameObject, 10);
        transform.FindChild("prisoner_dark").gameObject.layer = 25;
        Transform hpUI = transform.GetComponent<HPManager>().hpUI;
        // OutOfJail makes this setup run once, so later calls only change the leader, animation
        // and agent.
        if (!OutOfJail) {
            hpUI.GetComponent<HPUIState>().SetOutJailState();
            transform.GetComponent<HPManager>().Reborn();
            transform.GetComponent<BehaviorDesigner.Runtime.BehaviorTree>().DisableBehavior();
            transform.GetComponent<SoundDetector>().enabled = false;
            OutOfJail = true;
        }
        pAnim.AnimState = PrisonAnimStates.States.running;
        agent.enabled = true;
    }

    public void StopFollowing() {
        pLeader = null;
        pAnim.AnimState = PrisonAnimStates.States.stand;
        gm.RemoveFellow(transform);
        agent.enabled = false;
    }

    /// <summary>
    /// True if any door reported by the DoorDetector is locked, with OpenDoors looked up from the
    /// door's grandparent; an empty list gives false.
    /// </summary>
    bool CheckEncounterLockDoor() {
        IList list = dDetector.GetDoors();
        bool enc;
        enc = false;
        if (list.Count > 0) {
            foreach (Transform door in list) {
                Transform father = door.parent.parent;
                if (father.GetComponentInChildren<OpenDoors>().Locked) {
                    enc = true;
                }
            }
        }
        return enc;
    }

    /// <summary>
    /// Returns a point 0.4 units before the first locked door hit along the path, or Vector3.zero
    /// when none is hit, which the caller reads as no door.
    /// </summary>
    Vector3 CheckLockedDoorOnThePath(NavMeshPath path) {
        float distance = 0.1f;
        Vector3[] corners = path.corners;
        IList temp = new System.Collections.Generic.List<Vector3>();
        foreach (Vector3 corner in corners) {
            temp.Add(corner + new Vector3(0.0f,0.5f,0.0f));
        }
        corners = new Vector3[temp.Count];
        temp.CopyTo(corners, 0);
        RaycastHit hit;
        // One ray per pair of consecutive corners, as long as that segment; a path with fewer than
        // two corners casts nothing.
        for (int i = 1; i < corners.Length; i++) {
            distance = Vector3.Distance(corners[i], corners[i - 1]);
            rayDir = (corners[i] - corners[i - 1]) / distance;
            newRay = new Ray(corners[i - 1], rayDir);
            if (Physics.Raycast(newRay, out hit, distance, DoorMask)) {
                if (hit.transform.gameObject.layer == 23 && hit.transform.parent.parent.GetComponentInChildren<OpenDoors>().Locked) {
                    // Backs off 0.4 units toward the segment start, e.g. start (0,0.5,0) and hit
                    // (2,0.5,0) give (1.6,0.5,0), then y becomes the prisoner's height.
                    Vector3 stopPoint = hit.point + (corners[i - 1] - hit.point) / Vector3.Distance(corners[i - 1], hit.point) * 0.4f;
                    stopPoint = new Vector3(stopPoint.x, transform.position.y, stopPoint.z);
                    return stopPoint;
                }
            }
        }
        return Vector3.zero;
    }

	// Update is called once per frame
    void Update() {
        if (OutOfJail) {
            if (Vector3.Magnitude(agent.velocity) < 0.2f) {
                pAnim.ChangeAnimStates(PrisonAnimStates.States.stand);
                pAnim.AnimState = PrisonAnimStates.States.stand;
            }
            else {
                pAnim.ChangeAnimStates(PrisonAnimStates.States.running);
                pAnim.AnimState = PrisonAnimStates.States.running;
            }
        }

        if (pLeader != null) {
            targetPos = pLeader.GetComponent<CreateAFollower>().GetFollowerPos();
            // Needs more than 0.35 units to the slot and no running pause, so with pauseTime 0.1
            // re-pathing happens at most about every 0.1 s.
            if (Vector3.Distance(transform.position, targetPos) > 0.35f && !pause) {
                agent.SetDestination(new Vector3(targetPos.x, transform.position.y, targetPos.z));
                pause = true;
            }
            // After StopFollowing the rest of this block still runs, but the agent is now
            // disabled, so no path is planned and no destination is set.
            if (Vector3.Distance(transform.position, pLeader.position) > 2.0f) {
                StopFollowing();
            }

            if (CheckEncounterLockDoor()) {
                NavMeshPath nvp = new NavMeshPath();
                Vector3 DoorPosOnPath = Vector3.zero;
                if (agent.enabled) {
                    if (agent.CalculatePath(targetPos, nvp)) {
                        DoorPosOnPath = CheckLockedDoorOnThePath(nvp);
                    }
                }
                // A found stop point overrides the destination set above in the same frame.
                if (DoorPosOnPath != Vector3.zero) {
                    agent.SetDestination(DoorPosOnPath);
                }
            }
        }
        if (pause) {
            seg += Time.deltaTime / pauseTime;
            if (seg >= 1) {
                seg = 0.0f;
                pause = false;
            }
        }

    }

}
