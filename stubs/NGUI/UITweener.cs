// Stand-in for NGUI's UITweener, TweenAlpha, TweenPosition, TweenRotation (NGUI not available here).
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public float tweenFactor;
	public List<System.Action> onFinished = new List<System.Action>();
	float dir = 1f;
	float lastTime;

	void OnEnable()
	{
		lastTime = Time.realtimeSinceStartup;
	}

	void Update()
	{
		float now = Time.realtimeSinceStartup;
		float dt = ignoreTimeScale ? now - lastTime : Time.deltaTime;
		lastTime = now;
		float end = dir > 0f ? 1f : 0f;
		tweenFactor = duration > 0f ? Mathf.Clamp(tweenFactor + dir * dt / duration, 0f, 1f) : end;
		Sample(tweenFactor);
		// Stops once it reaches the end, unlike NGUI, whose tweeners can also loop or ping-pong by
		// their style setting.
		if (tweenFactor == end)
		{
			enabled = false;
			foreach (System.Action a in onFinished.ToArray())
			{
				a();
			}
		}
	}

	protected abstract void Sample(float f);

	public void Play(bool forward)
	{
		dir = forward ? 1f : -1f;
		enabled = true;
	}

	public void Play()
	{
		Play(true);
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	public void ResetToBeginning()
	{
		tweenFactor = dir > 0f ? 0f : 1f;
		Sample(tweenFactor);
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void Sample(float f)
	{
		float value = Mathf.Lerp(from, to, f);
		UIWidget w = GetComponent<UIWidget>();
		UIPanel p = GetComponent<UIPanel>();
		if (w != null) w.alpha = value;
		if (p != null) p.alpha = value;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float f)
	{
		transform.localPosition = Vector3.Lerp(from, to, f);
	}
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float f)
	{
		transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, f));
	}
}
