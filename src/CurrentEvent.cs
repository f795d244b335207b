/// <summary>
/// Which event is on hand: Nothing, OpenDoor, OpenWaterGate or FartAble.
/// </summary>
public enum CurrentEvent {
	Nothing,
	OpenDoor,
	OpenWaterGate,
	FartAble
}
