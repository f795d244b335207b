/// <summary>
/// Eight sound kinds, 0 to 7; none is 7, so the default is step.
/// </summary>
public enum SFXItems {
  step,
  open_door, close_door,
  sliding_door,
  rock,
  glass,
  lever,
  none,
}
