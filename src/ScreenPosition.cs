/// <summary>
/// Nine positions in row order, UpperLeft 0 through LowerRight 8.
/// </summary>
public enum ScreenPosition {
	UpperLeft,
	UpperMiddle,
	UpperRight,
	Left,
	Middle,
	Right,
	LowerLeft,
	LowerMiddle,
	LowerRight
}
