/// <summary>
/// Seven item kinds numbered 0 to 6 in declaration order.
/// </summary>
public enum GameItems
{
    key,
    screwdriver,
    fart,
    aid,
    others,
    throw_stuff,
    mic
}
