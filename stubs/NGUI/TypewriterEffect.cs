// Stand-in for the project's modified NGUI TypewriterEffect (NGUI not available here).
using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
	public int charsPerSecond = 20;
	public bool AutoStart;
	public bool Finished;
	UILabel label;
	string fullText;
	float shown;

	void Start()
	{
		label = GetComponent<UILabel>();
		fullText = label.text;
		label.text = "";
	}

	void Update()
	{
		if (!AutoStart || Finished) return;
		shown += charsPerSecond * Time.deltaTime;
		int n = (int)System.Math.Min(shown, fullText.Length);
		label.text = fullText.Substring(0, n);
		Finished = n == fullText.Length;
	}
}
