/// <summary>
/// Two icon UI states; Hidding, value 0, is the default.
/// </summary>
public enum IconUIState {
  Hidding,
  Proceeding
}
