using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// The web server's requests of the game. Each is a coroutine that ends by calling its callback
/// with (ProtocolState as int, ProtocolError, errorCode). Every reply is
/// &lt;response&gt;&lt;code&gt;0&lt;/code&gt;&lt;data&gt;...&lt;/data&gt;&lt;/response&gt;; a nonzero code goes to
/// NetworkManager.ResponseFail.
/// </summary>
public class ProtocolManager
{
    public const string CmdUserSave = "user/save";
    public const string CmdUserLoad = "user/load";
    public const string CmdFriendList = "friend/list";

    static ProtocolManager m_inst = null;
    public static ProtocolManager Inst
    {
        get
        {
            if (m_inst == null)
            {
                m_inst = new ProtocolManager();
            }
            return m_inst;
        }
    }

    Post NewPost(string command)
    {
        Post post = new Post(command);
        post.AddField("nid", UserData.Inst.account.memberNo);
        return post;
    }

    /// <summary>
    /// Sends the post and checks the reply's code; the reply's response node, or null on failure.
    /// </summary>
    IEnumerator Request(Post post)
    {
        IEnumerator send = NetworkManager.Inst.Send(post);
        while (send.MoveNext())
            yield return send.Current;

        if (post.error != ProtocolError.None)
            yield break;

        XmlNode responseNode = post.response.SelectSingleNode("response");
        if (responseNode == null)
        {
            Debug.LogError(string.Format("[ProtocolManager] {0} reply has no response", post.command));
            post.SetResult(post.response, ProtocolError.Format, 0);
            yield break;
        }

        int code = responseNode.GetInnerValue("code").ToInt();
        if (code != 0)
        {
            post.SetResult(post.response, ProtocolError.Response, code);
            NetworkManager.Inst.ResponseFail(code);
        }
    }

    static void Answer(Action<int, ProtocolError, int> callback, Post post)
    {
        if (callback == null)
            return;

        ProtocolState state = post.error == ProtocolError.None ? ProtocolState.Ok : ProtocolState.Error;
        callback((int)state, post.error, post.errorCode);
    }

    /// <summary>
    /// Posts the modified quest slots (UserEvent.SaveToServer fills the fields) with the data's
    /// timestamp. The slots count as saved once sent; if the post fails they are marked modified
    /// again, so the next save repeats them.
    /// </summary>
    public IEnumerator SaveUserData(Action<int, ProtocolError, int> callback)
    {
        UserData userData = UserData.Inst;
        Post post = NewPost(CmdUserSave);
        post.AddField("timestamp", userData.timestamp);
        userData.userEvent.SaveToServer(post);

        List<QuestData> sent = new List<QuestData>();
        for (int i = 0; i < userData.userEvent.questData.Count; ++i)
        {
            QuestData data = userData.userEvent.questData[i];
            if (data != null && data.isModified)
                sent.Add(data);
        }
        userData.userEvent.SetModifiedFalse();

        IEnumerator request = Request(post);
        while (request.MoveNext())
            yield return request.Current;

        if (post.error != ProtocolError.None)
        {
            for (int i = 0; i < sent.Count; ++i)
                sent[i].isModified = true;
        }
        Answer(callback, post);
    }

    /// <summary>
    /// The login's load: the quests and attendance (UserEvent.LoadFromServer) and the friends
    /// (UserFriend.LoadFromServer) the web server keeps for this user.
    /// </summary>
    public IEnumerator LoadUserData(Action<int, ProtocolError, int> callback)
    {
        Post post = NewPost(CmdUserLoad);
        IEnumerator request = Request(post);
        while (request.MoveNext())
            yield return request.Current;

        if (post.error == ProtocolError.None)
        {
            UserData userData = UserData.Inst;
            bool ok = userData.userEvent.LoadFromServer(post.response);
            XmlNode dataNode = post.response.SelectSingleNode("response/data");
            if (ok && dataNode != null)
                ok = userData.friend.LoadFromServer(dataNode);
            if (!ok)
                post.SetResult(post.response, ProtocolError.Format, 0);
        }
        Answer(callback, post);
    }

    /// <summary>
    /// The friend list and the friend requests, into UserData.friend.
    /// </summary>
    public IEnumerator GetUserFriend(Action<int, ProtocolError, int> callback)
    {
        Post post = NewPost(CmdFriendList);
        IEnumerator request = Request(post);
        while (request.MoveNext())
            yield return request.Current;

        if (post.error == ProtocolError.None)
        {
            XmlNode dataNode = post.response.SelectSingleNode("response/data");
            if (dataNode == null || !UserData.Inst.friend.LoadFromServer(dataNode))
                post.SetResult(post.response, ProtocolError.Format, 0);
        }
        Answer(callback, post);
    }
}
