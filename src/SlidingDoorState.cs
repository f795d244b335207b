/// <summary>
/// Door states: closed 0, opened 1, opening 2, closing 3.
/// </summary>
public enum SlidingDoorState {
  closed,
  opened,
  opening,
  closing
}
