/// <summary>
/// Two send modes with implicit values, RELIABLE 0 and UNRELIABLE 1.
/// </summary>
public enum GameCenterDataSendType
{
    RELIABLE,
    UNRELIABLE
}
