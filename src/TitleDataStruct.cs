/// <summary>
/// Four title data fields numbered 0 to 3 in declaration order.
/// </summary>
public enum TitleDataStruct {
  title,
  sections,
  progress,
  messaged
}
