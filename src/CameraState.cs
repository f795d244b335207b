/// <summary>
/// Three camera states to choose among: zoom_in, extended and wait.
/// </summary>
public enum CameraState {
	zoom_in,
	extended,
	wait
}
