// Stand-in for Stan's Assets Android Native GooglePlayConnection: sign-in state only; connect() signs in at once (no Google Play here).

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
	GPConnectionState current;

	public static GPConnectionState state
	{
		get { return HasInstance ? instance.current : GPConnectionState.STATE_DISCONNECTED; }
	}

	public void connect()
	{
		current = GPConnectionState.STATE_CONNECTED;
	}
}

public enum GPConnectionState
{
	STATE_DISCONNECTED,
	STATE_CONNECTED
}
