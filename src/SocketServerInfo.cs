/// <summary>
/// Socket 으로 접속할 서버 마다 다른 정보를 관리.  
/// </summary>
public class SocketServerInfo
{
    /// <summary>
    /// Address and port of one socket server, together with its server type.
    /// </summary>
    public string ip;
    public int port;
    public ServerType type;

    public SocketServerInfo(string _ip, int _port, ServerType _type)
    {
        ip = _ip;
        port = _port;
        type = _type;
    }
}
