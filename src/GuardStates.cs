/// <summary>
/// Six guard states numbered 0 to 5, with normal as default.
/// </summary>
public enum GuardStates {
  normal,
  coughing,
  stunned,
  slept,
  unlock_door,
  open_switch,
}
