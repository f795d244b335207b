// Stand-in for NGUI's NGUITools, SpringPanel and the HUD Text add-on's HUDText, UIFollowTarget (NGUI not available here).
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		go.name = prefab.name;
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
		return go;
	}
}

public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10f;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		Transform t = transform;
		t.localPosition = Vector3.Lerp(t.localPosition, target, 1f - (float)System.Math.Exp(-strength * Time.deltaTime));
		if (Vector3.Distance(t.localPosition, target) < 0.1f)
		{
			t.localPosition = target;
			enabled = false;
		}
	}
}

public class HUDText : MonoBehaviour
{
	public List<string> texts = new List<string>();

	public void Add(object obj, Color c, float stayDuration)
	{
		// Only records the text; color and stay duration are ignored and nothing is shown, unlike
		// HUD Text, which spawns a fading label.
		texts.Add(obj.ToString());
	}
}

public class UIFollowTarget : MonoBehaviour
{
	public Transform target;
	public Camera gameCamera;
	public Camera uiCamera;
}
