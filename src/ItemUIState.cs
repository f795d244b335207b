/// <summary>
/// Item UI states pinned 0 to 2; CoolDowning is the default.
/// </summary>
public enum ItemUIState
{
    CoolDowning = 0,
    Funtioning = 1,
    InSpecialMode = 2
}
