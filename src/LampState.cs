/// <summary>
/// Three lamp states: on is 0, broken 1, off 2.
/// </summary>
public enum LampState {
  on,
  broken,
  off
}
