using System.Collections.Generic;
using System.Xml;

/// <summary>
/// One form post to the web server: the command (the path under the web URL), its fields, and
/// after NetworkManager.Send the reply or why there is none.
/// </summary>
public class Post
{
    private string m_command;
    private List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();

    private bool m_isDone = false;
    private ProtocolError m_error = ProtocolError.None;
    private int m_errorCode = 0;
    private XmlDocument m_response = null;

    public Post(string command)
    {
        m_command = command;
    }

    public string command { get { return m_command; } }
    public List<KeyValuePair<string, string>> fields { get { return m_fields; } }

    public bool isDone { get { return m_isDone; } }
    public ProtocolError error { get { return m_error; } }
    /// <summary>
    /// The HTTP status of a Network error, the server's code of a Response error.
    /// </summary>
    public int errorCode { get { return m_errorCode; } }
    public XmlDocument response { get { return m_response; } }

    public void AddField(string name, int value)
    {
        m_fields.Add(new KeyValuePair<string, string>(name, value.ToString()));
    }

    public void AddField(string name, string value)
    {
        m_fields.Add(new KeyValuePair<string, string>(name, value ?? string.Empty));
    }

    public void SetResult(XmlDocument response, ProtocolError error, int errorCode)
    {
        m_response = response;
        m_error = error;
        m_errorCode = errorCode;
        m_isDone = true;
    }
}
