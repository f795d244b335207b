/// <summary>
/// Four face icons, 0 to 3; the trailing comma adds no member.
/// </summary>
public enum GuardFaceIcon
{
    exclamation,
    happy,
    question,
    blind,
}
