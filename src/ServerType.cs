/// <summary>
/// Which server a SocketServerInfo points at.
/// </summary>
public enum ServerType
{
	None = -1,
	GameServer = 0,
}
