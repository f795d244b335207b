/// <summary>
/// Modes start at 1, so a default value of 0 names none.
/// </summary>
public enum IOSDateTimePickerMode {

	Time = 1,
	Date = 2,
	DateAndTime = 3,
	CountdownTimer = 4


}
