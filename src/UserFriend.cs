/*
 * Keeps the friend list and the incoming friend requests as dictionaries keyed by nid, plus one
 * FriendInfo slot for a search result. Both dictionaries are saved to and loaded from
 * SecurityPlayerPrefs as a count plus index-suffixed keys, and are refreshed from the friend_list
 * and request_list nodes of server XML. FriendInfo.Init fills in a missing nickname and country
 * code; the property setters used by Load do not. isNew marks friends that appeared since the
 * previous server load, and SetFriendNewFalse clears it for all of them.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public class FriendInfo
{
    private int m_nid = 0;    
    private int m_eloNum = 0;
    private string m_nickName = string.Empty;
    private string m_countryCode = string.Empty;
    private bool m_isNew = false;
    private bool m_isConnected = false;

    public FriendInfo() { }
    public FriendInfo(int nid, int eloNum, string nickName, string countryCode, bool isNew, bool isConnected = false)
    {
        Init(nid,
            eloNum, 
            nickName,
            countryCode,
            isNew, 
            isConnected);
    }
    public int nid { get { return m_nid; } set { m_nid = value; } }           
    public int eloNum { get { return m_eloNum; } set { m_eloNum = value; } }
    public string nickName { get { return m_nickName; } set { m_nickName = value; } }
    public string countryCode { get { return m_countryCode; } set { m_countryCode = value; } }
    public bool isNew { get { return m_isNew; } set { m_isNew = value; } }
    public bool isConnected { get { return m_isConnected; } set { m_isConnected = value; } }
    /// <summary>
    /// Valid only with a positive nid; a default-constructed or reset instance has nid 0 and is
    /// invalid.
    /// </summary>
    public bool isValid { get { return m_nid > 0; } }
    public void Init(int nid, int eloNum, string nickName, string countryCode, bool isNew, bool isConnected = false)
    {        
        m_nid = nid;
        m_eloNum = eloNum;
        m_nickName = nickName;
        m_countryCode = countryCode;        
        m_isNew = isNew;
        m_isConnected = isConnected;

        // An empty nickname is replaced by Const.Inst.GetUserNickName for the nid, and an empty
        // country code becomes "none". A null string does not equal string.Empty, so it is kept as
        // it is.
        if (m_nickName == string.Empty)
            m_nickName = Const.Inst.GetUserNickName(m_nid);

        if (m_countryCode == string.Empty)
            m_countryCode = "none";    
    }
    /// <summary>
    /// Returns to the default state, including the empty strings that Init would otherwise have
    /// filled in.
    /// </summary>
    public void Reset()
    {
        m_nid = 0;
        m_eloNum = 0;
        m_nickName = string.Empty;
        m_countryCode = string.Empty;
        m_isNew = false;
        m_isConnected = false;
    }
}

public class UserFriend
{
    private string debugName = "UserFriend";

    private Dictionary<int, FriendInfo> m_friendList = new Dictionary<int, FriendInfo>();
    private Dictionary<int, FriendInfo> m_friendRequest = new Dictionary<int, FriendInfo>();
    /// <summary>
    /// Holds a single search result; Reset leaves it untouched.
    /// </summary>
    private FriendInfo m_friendSearch = new FriendInfo();

    public Dictionary<int, FriendInfo> friendList { get { return m_friendList; } }
    public Dictionary<int, FriendInfo> friendRequest { get { return m_friendRequest; } }
    public FriendInfo friendSearch { get { return m_friendSearch; } }
    public void Reset() 
    {
        m_friendList.Clear();
        m_friendRequest.Clear();
    }
    /// <summary>
    /// Entries are numbered in dictionary enumeration order, so the three-digit suffix is only a
    /// position within this save, not a stable id. Connection state is never saved, and request
    /// entries also store no isNew.
    /// </summary>
    public void Save()
    {
        int i = 0;
        SecurityPlayerPrefs.SetInt("Friend_Count", m_friendList.Count);

        foreach (KeyValuePair<int, FriendInfo> info in m_friendList)
        {
            FriendInfo data = info.Value;
            SecurityPlayerPrefs.SetInt(string.Format("Friend_NId{0:000}", i), data.nid);
            SecurityPlayerPrefs.SetInt(string.Format("Friend_EloNum{0:000}", i), data.eloNum);
            SecurityPlayerPrefs.SetString(string.Format("Friend_NickName{0:000}", i), data.nickName);
            SecurityPlayerPrefs.SetString(string.Format("Friend_CountryCode{0:000}", i), data.countryCode);
            SecurityPlayerPrefs.SetInt(string.Format("Friend_New{0:000}", i), data.isNew ? 1 : 0);
            ++i;
        }

        int j = 0;
        SecurityPlayerPrefs.SetInt("FriendReq_Count", m_friendRequest.Count);
        foreach (KeyValuePair<int, FriendInfo> info in m_friendRequest)
        {
            FriendInfo data = info.Value;
            SecurityPlayerPrefs.SetInt(string.Format("FriendReq_NId{0:000}", j), data.nid);
            SecurityPlayerPrefs.SetInt(string.Format("FriendReq_EloNum{0:000}", j), data.eloNum);
            SecurityPlayerPrefs.SetString(string.Format("FriendReq_NickName{0:000}", j), data.nickName);
            SecurityPlayerPrefs.SetString(string.Format("FriendReq_CountryCode{0:000}", j), data.countryCode);
            ++j;
        }
    }
    /// <summary>
    /// Entries with nid 0 are skipped, and a repeated nid overwrites the entry already read, so a
    /// dictionary can end up smaller than its saved count. Values go through the property setters,
    /// not Init, so empty nicknames and country codes stay empty and isConnected stays false.
    /// </summary>
    public void Load()
    {
        m_friendList.Clear();
        int friendCount = SecurityPlayerPrefs.GetInt("Friend_Count", 0);
        for (int i = 0; i < friendCount; ++i)
        {
            int nid = SecurityPlayerPrefs.GetInt(string.Format("Friend_NId{0:000}", i), 0);
            int eloNum = SecurityPlayerPrefs.GetInt(string.Format("Friend_EloNum{0:000}", i), 0);
            string nickName = SecurityPlayerPrefs.GetString(string.Format("Friend_NickName{0:000}", i), string.Empty);
            string countryCode = SecurityPlayerPrefs.GetString(string.Format("Friend_CountryCode{0:000}", i), string.Empty);
            bool isnew = SecurityPlayerPrefs.GetInt(string.Format("Friend_New{0:000}", i), 0) == 1;

            if (nid == 0)
                continue;

            FriendInfo info = null;
            if (!m_friendList.TryGetValue(nid, out info))
            {
                info = new FriendInfo();
                m_friendList.Add(nid, info);
            }
            
            info.nid = nid;            
            info.eloNum = eloNum;
            info.nickName = nickName;
            info.countryCode = countryCode;            
            info.isNew = isnew;
        }

        m_friendRequest.Clear();
        int requestCount = SecurityPlayerPrefs.GetInt("FriendReq_Count", 0);
        for (int i = 0; i < requestCount; ++i)
        {
            int nid = SecurityPlayerPrefs.GetInt(string.Format("FriendReq_NId{0:000}", i), 0);
            int eloNum = SecurityPlayerPrefs.GetInt(string.Format("FriendReq_EloNum{0:000}", i), 0);
            string nickName = SecurityPlayerPrefs.GetString(string.Format("FriendReq_NickName{0:000}", i), string.Empty);
            string countryCode = SecurityPlayerPrefs.GetString(string.Format("FriendReq_CountryCode{0:000}", i), string.Empty);

            if (nid == 0)
                continue;

            FriendInfo info = null;
            if (!m_friendRequest.TryGetValue(nid, out info))
            {
                info = new FriendInfo();
                m_friendRequest.Add(nid, info);
            }

            info.nid = nid;
            info.eloNum = eloNum;
            info.nickName = nickName;
            info.countryCode = countryCode;
        }
    }
    /// <summary>
    /// Each list is replaced only when its node is present; a missing node leaves that list as it
    /// was. Any non-null node returns true.
    /// </summary>
    public bool LoadFromServer(XmlNode node)
    {
        if (node == null)
        {
            Debug.LogError("[UserFriend] LoadFromServer node = null");
            return false;
        }

        XmlNode listNode = node.SelectSingleNode("friend_list");
        if (listNode != null)
        {
            Dictionary<int, FriendInfo> newFriendList = new Dictionary<int, FriendInfo>();
            XmlNodeList list = listNode.SelectNodes("friend");
            foreach (XmlNode friendNode in list)
            {
                int nid = friendNode.GetAttrValue("nid").ToInt();
                int eloNum = friendNode.GetAttrValue("eloNum").ToInt();
                string nickName = friendNode.GetAttrValue("nickName");
                string countryCode = friendNode.GetAttrValue("country");

                // A duplicate nid inside friend_list keeps the later entry.
                newFriendList[nid] = new FriendInfo(nid, eloNum, nickName, countryCode, true);
            }

            // isNew stays true only for nids absent from the previous list. With old {10, 20} and
            // server {20, 30}, 20 is not new, 30 is new, and 10 is dropped.
            foreach (KeyValuePair<int, FriendInfo> info in newFriendList)
            {
                if (m_friendList.ContainsKey(info.Key))
                    info.Value.isNew = false;
            }

            // The field now refers to a new dictionary, so a dictionary obtained earlier through
            // friendList no longer reflects the friend list.
            m_friendList = newFriendList;
        }

        XmlNode requestNode = node.SelectSingleNode("request_list");
        if (requestNode != null)
        {
            m_friendRequest.Clear();
            XmlNodeList list = requestNode.SelectNodes("request");
            foreach (XmlNode friendNode in list)
            {
                int nid = friendNode.GetAttrValue("nid").ToInt();
                int eloNum = friendNode.GetAttrValue("eloNum").ToInt();
                string nickName = friendNode.GetAttrValue("nickName");
                string countryCode = friendNode.GetAttrValue("country");

                FriendInfo info;
                // A repeated nid in request_list reinitialises the entry already added. Requests
                // are never marked new or connected.
                if (m_friendRequest.TryGetValue(nid, out info))
                {                    
                    info.Init(nid, eloNum, nickName, countryCode, false, false);
                }
                else
                {
                    info = new FriendInfo(nid, eloNum, nickName, countryCode, false, false);
                    m_friendRequest.Add(nid, info);
                }
            }
        }
        return true;
    }

    public bool IsFriend(int nid)
    {
        return m_friendList.ContainsKey(nid);
    }

    /// <summary>
    /// Checking first keeps Dictionary.Add from throwing on a duplicate key; the existing entry is
    /// kept and the new one is only logged.
    /// </summary>
    public void AddFriend(FriendInfo info)
    {
        if (IsFriend(info.nid))
        {
            Debug.LogError("[UserFriend] AddFriend, but already friend, nid : " + info.nid);
            return;
        }

        m_friendList.Add(info.nid, info);
    }

    //상대방이랑 삭제
    public void DeleteFriend(int nid)
    {
        if (!IsFriend(nid))
        {
            Debug.LogError("[UserFriend] DeleteFriend, but already not friend, nid : " + nid);
            return;
        }

        m_friendList.Remove(nid);
    }

    //신청받은 친구 삭제
    public void DeleteRequest(int nid)
    {
        if (!m_friendRequest.ContainsKey(nid))
        {
            Debug.LogError("[UserFriend] DeleteRequest, but already not friend, nid : " + nid);
            return;
        }

        m_friendRequest.Remove(nid);
    }

    //접속 끊기
    public void SetDisconnectAll()
    {
        // Only the friend list is touched; request entries keep their connection state.
        foreach (KeyValuePair<int, FriendInfo> info in m_friendList)
        {
            info.Value.isConnected = false;
        }
    }

    public bool HasRequest()
    {
        return UserData.Inst.friend.friendRequest.Count > 0;
    }

    /// <summary>
    /// True if any friend is marked new; an empty list gives false.
    /// </summary>
    public bool IsFriendNew()
    {
        foreach (KeyValuePair<int, FriendInfo> info in m_friendList)
        {
            if(info.Value.isNew)
                return true;
        }
        return false;
    }

    public void SetFriendNewFalse()
    {
        foreach (KeyValuePair<int, FriendInfo> info in m_friendList)
        {
            if (info.Value.isNew)
                info.Value.isNew = false;
        }
    }
}
