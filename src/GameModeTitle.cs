/// <summary>
/// Six mode titles numbered 0 to 5, with tutorial as default.
/// </summary>
public enum GameModeTitle {
  tutorial,
  priv,
  common,
  challenger,
  mystery,
  hell
}
