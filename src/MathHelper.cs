/*
 * Finds the point on a segment nearest to a given point.
 */
using UnityEngine;

public static class MathHelper {

	public static Vector3 ProjectPointOnLineSegment(Vector3 linePoint1, Vector3 linePoint2, Vector3 point) {
		Vector3 line = linePoint2 - linePoint1;
		float length = line.magnitude;
		if (length == 0) {
			return linePoint1;
		}
		// E.g. ends (0,0,0),(2,0,0), point (3,1,0): t=6/4 clamps to 1, giving (2,0,0).
		float t = Mathf.Clamp(Vector3.Dot(point - linePoint1, line) / (length * length), 0, 1);
		return linePoint1 + line * t;
	}
}
