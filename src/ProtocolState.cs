/// <summary>
/// The result a web request hands its callback as its first (int) argument.
/// </summary>
public enum ProtocolState
{
    Ok = 0,
    Error = 1,
}
