/// <summary>
/// Alert level held by the game manager; the siren sets whole_alert.
/// </summary>
public enum AlertStatus {
	nothing,
	whole_alert,
	informed_alert
}
