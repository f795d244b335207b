/// <summary>
/// Five dialog outcomes numbered 0 to 4, with YES as default.
/// </summary>
public enum IOSDialogResult {

	YES,
	NO,
	RATED,
	REMIND,
	DECLINED

}
