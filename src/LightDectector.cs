using UnityEngine;
using System.Collections;

public class LightDectector : MonoBehaviour {
    GameMechanism gm;
    public LayerMask CaptureMask;
    public float LightAngle = 65.0f;
    public int RayCount = 11;
    public float DectectLength = 55f;


    System.Collections.IList CaptureList = new System.Collections.Generic.List<Transform>();
    float rayCastAngle;
    Vector3 rayDir;
    Ray newRay;
    Vector3 startPos;
    Vector3 offestHeight;

    void Start() {
        // Reset everything
        this.rayCastAngle = LightAngle / (RayCount - 1);
        rayDir = Quaternion.AngleAxis(-LightAngle / 2, Vector3.up) * transform.forward;
        CaptureList.Clear();
        offestHeight = new Vector3(0, 1, 0);
        startPos = transform.position + offestHeight;
        newRay = new Ray(startPos, rayDir);

        gm = GameObject.Find("GameManager").GetComponent<GameMechanism>();
    }

    // Idea using trigger
    void OnTriggerEnter(Collider obj) {
        if (gm.IsContainFellow(obj.transform)) {
            print(obj.gameObject.name + " I'm hit");
        }

    }

    /// <summary>
    /// Sweeps the cone from one edge to the other each frame. It stops at the first ray whose hit
    /// is a fellow.
    /// </summary>
    void CollectColliders() {
        // Reset the startPos
        startPos = transform.position + offestHeight;

        // Reset the rayDir
        rayDir = Quaternion.AngleAxis(-LightAngle / 2, Vector3.up) * transform.forward;
        newRay = new Ray(startPos, rayDir);

        for (int i = 0; i < RayCount; i++) {
            RaycastHit hit;
            // Rays start 1 unit above the pivot. Any nearer collider on CaptureMask hides one
            // behind it.
            if (Physics.Raycast(newRay, out hit, DectectLength, CaptureMask)) {
                if (gm.IsContainFellow(hit.transform)) {
                    // Observe the very first collider hit
                    // Not collecting the colliders hit with in the perspective range
                    break;
                }

            }
            // Update the ray direction
            rayDir = Quaternion.AngleAxis(rayCastAngle, Vector3.up) * rayDir;
            newRay = new Ray(startPos, rayDir);
        }

    }

    // Update is called once per frame
    void Update() {
        // Sweeping is skipped until gm is found.
        if( gm )
            CollectColliders();
    }


}
