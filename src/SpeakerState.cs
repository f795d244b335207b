/// <summary>
/// Speaker states on, off and fading_out, numbered 0 to 2.
/// </summary>
public enum SpeakerState {
  on,
  off,
  fading_out
}
