/// <summary>
/// Four switch targets numbered 0 to 3, with lamp as default.
/// </summary>
public enum SwitchType {
  lamp,
  sliding_door,
  sliding_door_siren,
  siren,
}
