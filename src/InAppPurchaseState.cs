/// <summary>
/// Four purchase results numbered 0 to 3, with Purchased as default.
/// </summary>
public enum InAppPurchaseState {

	Purchased,
	Failed,
	Deferred,
	Restored

}
