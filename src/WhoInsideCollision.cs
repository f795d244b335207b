/// <summary>
/// Occupant kinds MainCharacter 0, Enemy 1 and None 2; the default is MainCharacter, not None.
/// </summary>
public enum WhoInsideCollision {
  MainCharacter,
  Enemy,
  None
}
