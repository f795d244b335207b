/// <summary>
/// Three play modes; normal is 0 and therefore the default value.
/// </summary>
public enum GameMode {
  normal,
  time_attack,
  tap_attack
}
