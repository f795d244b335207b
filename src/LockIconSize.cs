/// <summary>
/// Lock icon sizes big, small and none, numbered 0 to 2.
/// </summary>
public enum LockIconSize {
  big,
  small,
  none
}
