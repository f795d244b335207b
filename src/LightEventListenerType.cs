/// <summary>
/// Three listener phases: OnEnter 0, OnStay 1, OnExit 2.
/// </summary>
public enum LightEventListenerType
{
  OnEnter,
  OnStay,
  OnExit
}
