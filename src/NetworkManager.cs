using System;
using System.Collections;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml;
using UnityEngine;

/// <summary>
/// HTTP to the web server: form posts, XML replies. The web and market addresses come from
/// Settings/ServerSettings (WebServer url, Market url); a test may set webUrl before use.
/// </summary>
public class NetworkManager
{
    const string SettingsPath = "Settings/ServerSettings";
    const int TimeoutSeconds = 10;

    static NetworkManager m_inst = null;
    public static NetworkManager Inst
    {
        get
        {
            if (m_inst == null)
            {
                m_inst = new NetworkManager();
            }
            return m_inst;
        }
    }

    /// <summary>
    /// The web server's base URL; null reads it from the settings.
    /// </summary>
    public static string webUrl { get; set; }

    HttpClient m_client = null;
    string m_settingsWebUrl = null;
    string m_marketUrl = null;

    public string WebURL
    {
        get
        {
            if (!string.IsNullOrEmpty(webUrl))
                return webUrl;
            LoadSettings();
            return m_settingsWebUrl;
        }
    }

    /// <summary>
    /// The store page of the game; empty when the settings have none.
    /// </summary>
    public string MarketURL
    {
        get
        {
            LoadSettings();
            return m_marketUrl;
        }
    }

    void LoadSettings()
    {
        if (m_settingsWebUrl != null)
            return;

        m_settingsWebUrl = string.Empty;
        m_marketUrl = string.Empty;
        XmlDocument doc = BaseXmlHelper.LoadInResource(SettingsPath);
        if (doc == null)
        {
            Debug.LogError("[NetworkManager] No settings " + SettingsPath);
            return;
        }

        XmlNode node = doc.SelectSingleNode("Settings/WebServer");
        if (node != null) BaseXmlHelper.GetValue(node, "url", out m_settingsWebUrl);
        node = doc.SelectSingleNode("Settings/Market");
        if (node != null) BaseXmlHelper.GetValue(node, "url", out m_marketUrl);
    }

    /// <summary>
    /// A nonzero code in a web reply: the protocol error notice, when the popups are there.
    /// </summary>
    public void ResponseFail(int code)
    {
        if (PopupManager.Inst != null)
        {
            PopupManager.Inst.AddProtocolErrorNotice(code, 0, 0);
        }
        else
        {
            Debug.LogError(string.Format("[NetworkManager] ResponseFail code:{0}", code));
        }
    }

    /// <summary>
    /// Coroutine: posts the form and waits frame by frame for the reply, then fills the post's
    /// result. An unreachable server, a timeout or an HTTP error status is a Network error (a
    /// warning: the caller keeps its data to send again); a reply that is not XML a Format error.
    /// </summary>
    public IEnumerator Send(Post post)
    {
        string baseUrl = WebURL;
        if (string.IsNullOrEmpty(baseUrl))
        {
            post.SetResult(null, ProtocolError.Network, 0);
            yield break;
        }

        if (m_client == null)
        {
            m_client = new HttpClient();
            m_client.Timeout = TimeSpan.FromSeconds(TimeoutSeconds);
        }

        string url = baseUrl.TrimEnd('/') + "/" + post.command;
        Task<HttpResponseMessage> task = m_client.PostAsync(url, new FormUrlEncodedContent(post.fields));
        while (!task.IsCompleted)
            yield return null;

        if (task.IsFaulted || task.IsCanceled)
        {
            Debug.LogWarning(string.Format("[NetworkManager] {0} failed: {1}", post.command, task.Exception != null ? task.Exception.GetBaseException().Message : "timeout"));
            post.SetResult(null, ProtocolError.Network, 0);
            yield break;
        }

        HttpResponseMessage response = task.Result;
        if (!response.IsSuccessStatusCode)
        {
            Debug.LogWarning(string.Format("[NetworkManager] {0} HTTP {1}", post.command, (int)response.StatusCode));
            post.SetResult(null, ProtocolError.Network, (int)response.StatusCode);
            yield break;
        }

        Task<string> read = response.Content.ReadAsStringAsync();
        while (!read.IsCompleted)
            yield return null;

        if (read.IsFaulted || read.IsCanceled)
        {
            post.SetResult(null, ProtocolError.Network, 0);
            yield break;
        }

        XmlDocument doc = new XmlDocument();
        try
        {
            doc.LoadXml(read.Result);
        }
        catch (Exception e)
        {
            Debug.LogError(string.Format("[NetworkManager] {0} reply is not XML: {1}", post.command, e.Message));
            post.SetResult(null, ProtocolError.Format, 0);
            yield break;
        }
        post.SetResult(doc, ProtocolError.None, 0);
    }
}
