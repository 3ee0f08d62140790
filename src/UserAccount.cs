/*
 * Holds the player's platform account IDs, member number, logger flag and profile texture. Save
 * and Load persist the IDs, number and flag through SecurityPlayerPrefs. Changing an iOS or
 * Android ID that was already set asks UserData to reset for another account before the new value
 * is stored. Reset clears the persisted fields but not the profile texture or device name.
 */
using UnityEngine;
using LitJson;
using System;
using System.Text;
using System.Security.Cryptography;

[Serializable()]
public class UserAccount
{
    const string GuestProfile = "lobby_chapter_myprofile_pic";

    Texture2D m_profile;

	public string m_iOSUniqueID = string.Empty;      // iOS ID
    public string m_androidUniqueID = string.Empty;
    public string m_facebookUniqueID = string.Empty; // Facebook ID
    public int m_memberNo;      // 유저 고유 번호
    public bool m_isLogger;     // 모니터링 여부
    string m_deviceName = string.Empty;

    string debugName = "UserAccount";
    
    public string iconName
    {
        // Always returns the fixed guest profile name, whatever the account.
        get { return GuestProfile; }
    }
    public Texture2D profile
    {
        set { m_profile = value; }
        get { return m_profile; }
    }
    public string profileFilePath
    {
        // The file name is the Facebook ID followed by ".jpg".
        get { return string.Format("{0}.jpg", facebookUniqueID); }
    }
    public string iOSUniqueID
    {
        get { return m_iOSUniqueID; }
        set 
        {
            // Only a change from one set value to a different one triggers the reset; the first
            // assignment and same-value assignments do not. Going from "a1" to "b2" resets, while
            // setting "a1" again does not.
            if (m_iOSUniqueID != string.Empty && m_iOSUniqueID != value)
            {
                // 전에 있던 값과 다르다면 다른 계정이다.
                UserData.Inst.ResetForOtherAuthID();
            }
            m_iOSUniqueID = value; 
        }
    }
    public string androidUniqueID
    {
        get { return m_androidUniqueID; }
        set
        {
            if (m_androidUniqueID != string.Empty && m_androidUniqueID != value)
            {
                // 전에 있던 값과 다르다면 다른 계정이다.
                UserData.Inst.ResetForOtherAuthID();
            }
            m_androidUniqueID = value;
        }
    }
    public string facebookUniqueID
    {
        get { return m_facebookUniqueID; }
        // Unlike the iOS and Android setters, this one never triggers an account reset.
        set {m_facebookUniqueID = value;}
    }
    public bool isFacebookId
    {
        get { return (m_facebookUniqueID != string.Empty); }
    }
    public int memberNo
    {
        get { return m_memberNo; }
        set { m_memberNo = value; }
    }
    public bool isLogger
    {
        get { return m_isLogger; }
        set { m_isLogger = value; }
    }
    public string deviceName
    {
        get
        {
            // Read from SystemInfo.deviceModel on first use and cached; it is never saved or
            // cleared by Reset.
            if (m_deviceName == string.Empty)
            {
                m_deviceName = SystemInfo.deviceModel;
            }
            return m_deviceName;
        }
    }

    /// <summary>
    /// Clears values in memory only; Save must follow for the change to persist.
    /// </summary>
    public void Reset()
    {
        m_iOSUniqueID = string.Empty;
        m_androidUniqueID = string.Empty;
        m_facebookUniqueID = string.Empty;
        m_memberNo = 0;
        m_isLogger = false;
    }
    public void Save()
    {
        SecurityPlayerPrefs.SetString("IOSUniqueID", m_iOSUniqueID);
        SecurityPlayerPrefs.SetString("AndroidUniqueID", m_androidUniqueID);
        SecurityPlayerPrefs.SetString("FacebookUniqueID", m_facebookUniqueID);
        SecurityPlayerPrefs.SetInt("MemberNo", m_memberNo);
        SecurityPlayerPrefs.SetInt("Logger", m_isLogger ? 1 :0);
    }
    /// <summary>
    /// Assigns the fields directly, bypassing the property setters, so loading never triggers an
    /// account reset.
    /// </summary>
    public void Load()
    {
        m_iOSUniqueID = SecurityPlayerPrefs.GetString("IOSUniqueID", string.Empty);
        m_androidUniqueID = SecurityPlayerPrefs.GetString("AndroidUniqueID", string.Empty);
        m_facebookUniqueID = SecurityPlayerPrefs.GetString("FacebookUniqueID", string.Empty);
        m_memberNo = SecurityPlayerPrefs.GetInt("MemberNo", 0);
        m_isLogger = SecurityPlayerPrefs.GetInt("Logger", 0) == 1;
    }
}
