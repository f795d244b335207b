/*
 * Plain value bundling a flag, a time, a position and a rotation.
 */
using UnityEngine;

public struct HintStep {
	public bool right;
	public float time;
	public Vector3 pos;
	public Quaternion rotate;

	public HintStep(bool r, float t, Vector3 p, Quaternion ro){
		right = r;
		time = t;
		pos = p;
		rotate = ro;
	}
}
