/// <summary>
/// Google Gender.
/// </summary>
public enum GoogleGender {
  /// <summary>
  /// Unknown is 0, so an unset GoogleGender field reads as Unknown.
  /// </summary>
  Unknown,
  Male,
  Female
}
