using UnityEngine;

public static class BasicHelper {

	public static Transform GetClosestTarget(Vector3 position, Transform[] targets) {
		Transform closest = null;
		float minDistance = float.MaxValue;
		foreach (Transform target in targets) {
			float distance = Vector3.Distance(position, target.position);
			if (distance < minDistance) {
				minDistance = distance;
				closest = target;
			}
		}
		return closest;
	}

	// Depth first: the first descendant with that name, or null.
	public static Transform FindAnyChildren(Transform parent, string name) {
		for (int i = 0; i < parent.childCount; i++) {
			Transform child = parent.GetChild(i);
			if (child.name == name) {
				return child;
			}
			Transform found = FindAnyChildren(child, name);
			if (found != null) {
				return found;
			}
		}
		return null;
	}

	public static void SetLayerRecursively(GameObject go, int layer) {
		go.layer = layer;
		for (int i = 0; i < go.transform.childCount; i++) {
			SetLayerRecursively(go.transform.GetChild(i).gameObject, layer);
		}
	}

	// The prisoner put in this spawn point's cell while it has not been freed yet, else null.
	public static Transform CheckCellEmpty(Transform spawnPoint) {
		PrisonStore store = spawnPoint.GetComponent<PrisonStore>();
		if (store != null && store.Prison != null && !store.Prison.GetComponent<FollowATarget>().OutOfJail) {
			return store.Prison;
		}
		return null;
	}

	// Checked on the ground plane: a ray straight down through the point must meet the collider itself.
	public static bool CheckPosInColliderRegion(Vector3 pos, Transform region) {
		Bounds bounds = region.collider.bounds;
		RaycastHit hit;
		return region.collider.Raycast(new Ray(new Vector3(pos.x, bounds.max.y + 1, pos.z), -Vector3.up), out hit, Mathf.Infinity);
	}
}
