/// <summary>
/// Three purchase states numbered 0 to 2, with PURCHASED as default.
/// </summary>
public enum  GooglePurchaseState {

	PURCHASED,
	CANCELED,
	REFUNDED

}
