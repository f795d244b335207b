using UnityEngine;

public class GamePlayRayCollider : MonoBehaviour {
    public LayerMask CaptureMask;
    public float DectectLength = 0.1f;

    Vector3 rayDir;
    Ray newRay;
    Vector3 startPos;
    Vector3 offestHeight;
    float pauseTime = 0.5f;
    bool pause = false;
    float seg;
    Vector3 hitPosition;
    NavMeshAgent agent;

    Vector3[] rayDirs = new Vector3[4];
    int dirIndex = 0;

    NavMeshHit navHit;
    // Use this for initialization
    void Start() {
        rayDir = transform.forward;
        offestHeight = new Vector3(0, 0.5f, 0);
        startPos = transform.position + offestHeight;
        newRay = new Ray(startPos, rayDir);

        agent = transform.GetComponent<NavMeshAgent>();

        // Add the 4 directions
        rayDirs[0] = transform.forward;
        rayDirs[1] = -transform.forward;
        rayDirs[2] = transform.right;
        rayDirs[3] = -transform.right;
    }

    /// <summary>
    /// Casts one of the four directions per unpaused frame, so each one is checked every fourth
    /// frame. The directions are fixed at Start and ignore later rotation.
    /// </summary>
    void CollectColliders() {
        startPos = transform.position + offestHeight;
        rayDir = rayDirs[dirIndex];
        newRay = new Ray(startPos, rayDir);

        Debug.DrawRay(startPos, rayDir * DectectLength, Color.magenta);

        // Use the on off raycast
        RaycastHit hit;
        if (Physics.Raycast(newRay, out hit, DectectLength, CaptureMask)) {
            // Navigation layer index is 13
            if (hit.transform.gameObject.layer == 13) {
                /// Ray is hitting
                hitPosition = transform.position - (hit.point - transform.position) * 0.01f;
                agent.SetDestination(new Vector3(hitPosition.x, transform.position.y, hitPosition.z));
            }
        }

        dirIndex++;
        if (dirIndex == 4) {
            dirIndex = 0; // Reset the line check
        }
    }

    /// <summary>
    /// While paused, seg counts up to 1 over pauseTime (0.5 s) before casting resumes.
    /// </summary>
    void Update() {
        if (pause) {
            seg += Time.deltaTime / pauseTime;
            if (seg >= 1) {
                seg = 0;
                pause = false;
            }
        } else
            CollectColliders();
    }


}
