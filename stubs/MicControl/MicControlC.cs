// Stand-in for MicControl 2's MicControlC: a microphone whose loudness the host sets.
using UnityEngine;

public class MicControlC : MonoBehaviour
{
	public enum micActivation
	{
		None,
		ConstantSpeak
	}

	public micActivation micControl;
	public float loudness;
}
