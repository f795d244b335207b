/// <summary>
/// Error codes pinned 0 to 5; casting any other integer yields an unnamed value.
/// </summary>
public enum IOSTransactionErrorCode {

	SKErrorUnknown  					= 0,
	SKErrorClientInvalid  				= 1,
	SKErrorPaymentCancelled  			= 2,
	SKErrorPaymentInvalid 				= 3,
	SKErrorPaymentNotAllowed  			= 4,
	SKErrorStoreProductNotAvailable 	= 5

}
