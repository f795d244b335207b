/// <summary>
/// Four game phases; an unassigned GameState reads as Initial, value 0.
/// </summary>
public enum GameState
{
    Initial,
    Playing,
    Pause,
    End
}
