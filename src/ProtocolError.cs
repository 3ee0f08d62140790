/// <summary>
/// Why a web request failed; None when it succeeded. A failure the server reports itself comes
/// as Response, with the server's code as the callback's errorCode.
/// </summary>
public enum ProtocolError
{
    None = 0,
    Network,        // no answer: refused, timed out, HTTP error status
    Format,         // the answer is not the XML expected
    Response,       // the server answered with a nonzero code
}
