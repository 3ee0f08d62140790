/*
 * Holds one Facebook friend's record: an nid wrapped in a SecInt, the cached profile image and its
 * save time, and a modified flag that always reads true while nid is still 0.
 */
using UnityEngine;

public class FacebookFriendInfo
{
    public SecInt nid = new SecInt(0);
    public string id; //페이스북 아이디
    public string name; //페이북 이름
    public int stageNum; //맵번호
	public Texture2D profileTexture; //프로필 이미지
    public int profileSaveTime; //프로필 이미지 저장한 시간
    private bool m_isModified; //수정여부
    public bool isRequestProfile;

	public FacebookFriendInfo() {
	}

    /// <summary>
    /// Empty unless nid is positive; an nid of 42 gives "f42.jpg".
    /// </summary>
    public string profilePath { get { if (!IsValidNid()) return string.Empty; return string.Format("f{0}.jpg", nid.Data); } }

    public bool IsValidNid()
    {
        return nid.Data > 0;
    }

    public bool isModified
    {
        get
        {
            // An nid of exactly 0 forces the flag back to true on every read, so SetModifiedFalse
            // cannot clear it until nid is assigned.
            if (nid.Data == 0)
                m_isModified = true;

            return m_isModified;
        }
        set
        {
            if (value) SetModified();
            else SetModifiedFalse();
        }
    }

    public void SetModifiedFalse()
    {
        m_isModified = false;
    }

    private void SetModified()
    {
        m_isModified = true;
    }

    public override string ToString()
    {
        return string.Format("id : {0}, name : {1}, nid : {2}, stagenum : {3} modified : {4}", id, name, nid.Data, stageNum, m_isModified);
    }
}
