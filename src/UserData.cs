using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The player's data: the account, the lobby state, the inventory, PVP record, quests, friends
/// and achievements. Each part keeps itself through SecurityPlayerPrefs with its own Save/Load;
/// the quest part also goes to the web server (SaveToServer) and comes back at login
/// (LoadFromServer). Changes applied from a game server reply (the "ByServer" methods) are already
/// known to the servers and do not mark the data modified.
/// </summary>
public class UserData : MonoBehaviour
{
    static UserData m_inst = null;
    public static UserData Inst
    {
        get
        {
            if (m_inst == null)
            {
                GameObject go = GameObject.Find("UserData");
                m_inst = go.GetComponent<UserData>();
            }
            return m_inst;
        }
    }

    UserAccount m_account = new UserAccount();
    UserDynamic m_dynamic = new UserDynamic();
    UserStuff m_userStuff = new UserStuff();
    UserInven m_inven = new UserInven();
    UserPVP m_pvp = new UserPVP();
    UserStageReward m_stageReward = new UserStageReward();
    UserEvent m_userEvent = new UserEvent();
    UserFriend m_friend = new UserFriend();
    UserAchievement m_achievement = new UserAchievement();

    SecInt m_coin = new SecInt(0);
    SecInt m_cash = new SecInt(0);
    SecInt m_freePremiumPack = new SecInt(0);
    int m_timestamp = 0;

    public UserAccount account { get { return m_account; } }
    public UserDynamic dynamic { get { return m_dynamic; } }
    public UserStuff userStuff { get { return m_userStuff; } }
    public UserInven inven { get { return m_inven; } }
    public UserPVP pvp { get { return m_pvp; } }
    public UserStageReward stageReward { get { return m_stageReward; } }
    public UserEvent userEvent { get { return m_userEvent; } }
    public UserFriend friend { get { return m_friend; } }
    public UserAchievement achievement { get { return m_achievement; } }

    public int coin { get { return m_coin.Data; } }
    public int cash { get { return m_cash.Data; } }
    public int freePremiumPack { get { return m_freePremiumPack.Data; } }
    public int eloNum { get { return m_pvp.eloNum; } }

    /// <summary>
    /// The server's data version; the game server sends it with each reply and the web save
    /// carries it back.
    /// </summary>
    public int timestamp
    {
        get { return m_timestamp; }
        set { m_timestamp = value; }
    }

    /// <summary>
    /// True while a quest slot's change has not reached the web server.
    /// </summary>
    public bool isModified
    {
        get { return m_userEvent.isModified; }
    }

    void Awake()
    {
        if (m_inst == null)
            m_inst = this;
    }

    void OnDestroy()
    {
        if (m_inst == this)
            m_inst = null;
    }

    /// <summary>
    /// Clears memory only; Save must follow to persist it.
    /// </summary>
    public void Reset()
    {
        m_account.Reset();
        m_dynamic.Reset();
        m_userStuff.Reset();
        m_inven.Reset();
        m_pvp.Reset();
        m_stageReward.Reset();
        m_userEvent.Reset();
        m_friend.Reset();
        m_achievement.Reset();

        m_coin.Data = 0;
        m_cash.Data = 0;
        m_freePremiumPack.Data = 0;
        m_timestamp = 0;
    }

    public void Save()
    {
        m_account.Save();
        m_dynamic.Save();
        m_userStuff.Save();
        m_inven.Save();
        m_pvp.Save();
        m_stageReward.Save();
        m_userEvent.Save();
        m_friend.Save();
        m_achievement.Save();

        SecurityPlayerPrefs.SetInt("User_Coin", m_coin.Data);
        SecurityPlayerPrefs.SetInt("User_Cash", m_cash.Data);
        SecurityPlayerPrefs.SetInt("User_FreePremiumPack", m_freePremiumPack.Data);
        SecurityPlayerPrefs.SetInt("User_Timestamp", m_timestamp);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The quest part is loaded last: its day check rolls new quests and counts the skills, which
    /// must already be in the inventory.
    /// </summary>
    public void Load()
    {
        m_account.Load();
        m_dynamic.Load();
        m_userStuff.Load();
        m_inven.Load();
        m_pvp.Load();
        m_stageReward.Load();
        m_friend.Load();
        m_achievement.Load();

        m_coin.Data = SecurityPlayerPrefs.GetInt("User_Coin", 0);
        m_cash.Data = SecurityPlayerPrefs.GetInt("User_Cash", 0);
        m_freePremiumPack.Data = SecurityPlayerPrefs.GetInt("User_FreePremiumPack", 0);
        m_timestamp = SecurityPlayerPrefs.GetInt("User_Timestamp", 0);

        m_userEvent.Load();
    }

    /// <summary>
    /// The login's web load (coroutine): the web server's quests, attendance and friends replace
    /// the local ones, the quests are rolled to today if their day has passed (a new user's list is
    /// empty), and all is saved locally; without an answer the local data stays.
    /// </summary>
    public IEnumerator LoadFromServer()
    {
        int loadRet = (int)ProtocolState.Error;
        yield return StartCoroutine(ProtocolManager.Inst.LoadUserData((ret, error, errorCode) => { loadRet = ret; }));

        if ((ProtocolState)loadRet == ProtocolState.Ok)
        {
            m_userEvent.CheckTodayDateForQuest();
            Save();
        }
        else
            Debug.LogWarning("[UserData] LoadFromServer failed, the local data stays");
    }

    /// <summary>
    /// Called when the device id differs from the stored one: the data of the other account is
    /// dropped and stored empty; the account ids are set by the caller after this.
    /// </summary>
    public void ResetForOtherAuthID()
    {
        Debug.LogWarning("[UserData] ResetForOtherAuthID");
        Reset();
        Save();
    }

    /// <summary>
    /// The session log of the app going to the background and back.
    /// </summary>
    public void ConnectLog(bool hasFocus)
    {
        Debug.Log(string.Format("[UserData] ConnectLog {0} member:{1} device:{2}", hasFocus ? "connect" : "disconnect", m_account.memberNo, m_account.deviceName));
    }

    public void AddQuest(Const.QuestType questType, int addCount, int param00, int param01, int param02 = 0, int param03 = 0)
    {
        m_userEvent.AddQuest(questType, addCount, param00, param01, param02, param03);
    }

    public int GetSkillCount()
    {
        return m_inven.skillData.Count;
    }

    public int GetSkillLevelMaxCount()
    {
        int count = 0;
        for (int i = 0; i < m_inven.skillData.Count; ++i)
        {
            if (m_inven.skillData[i].isLevelMax)
                ++count;
        }
        return count;
    }

    /// <summary>
    /// The skill put into the given slot, or null when the slot is empty or out of range.
    /// </summary>
    public SkillData GetSkillSlotSkillData(int slot)
    {
        if (slot < 0 || slot >= Const.SkillSlotMax)
            return null;

        int skillId = m_inven.GetSlotSkillId(slot);
        if (skillId <= 0)
            return null;

        return m_inven.GetSkillData(skillId);
    }

    /// <summary>
    /// The platform's achievement service is a sign-in service outside the game; the game records
    /// the achievement as completed so it is reported once.
    /// </summary>
    public void PlatformAchievement(CSVAchievementInfo csv)
    {
        Debug.Log(string.Format("[UserData] PlatformAchievement {0}", csv.key));
        m_achievement.AddComplete(csv);
    }

    public void PurchaseSkillByServer(CSVSkillInfo csv, int addCount)
    {
        if (m_inven.AddSkillCard(csv, addCount))
        {
            m_userStuff.isNewSkill = true;
        }
    }

    public void UpdateCoinByServer(int coin, Const.LogCoin log)
    {
        m_coin.Data += coin;
        Debug.Log(string.Format("[UserData] Coin {0:+#;-#;0} ({1}) = {2}", coin, log, m_coin.Data));
    }

    public void UpdateCashByServer(int cash, Const.LogCash log)
    {
        m_cash.Data += cash;
        Debug.Log(string.Format("[UserData] Cash {0:+#;-#;0} ({1}) = {2}", cash, log, m_cash.Data));
    }

    public void UpdateFreePremiumPack(int count)
    {
        m_freePremiumPack.Data += count;
    }

    /// <summary>
    /// Posts the modified data to the web server in the background. The flags are cleared when
    /// the post is sent; a failed post marks the data modified again, so the next save repeats it.
    /// </summary>
    public void SaveToServer()
    {
        if (!isModified)
            return;

        StartCoroutine(ProtocolManager.Inst.SaveUserData(null));
    }

    /// <summary>
    /// A quest reward claim: the quest's progress goes to the web server first, then the game
    /// server is asked for the reward; the callback gets the reward job's result.
    /// </summary>
    public IEnumerator SaveUserDataAndReqQuestReward(int index, int questId, int date, Action<bool> callback)
    {
        int saveRet = (int)ProtocolState.Error;
        yield return StartCoroutine(ProtocolManager.Inst.SaveUserData((ret, error, errorCode) => { saveRet = ret; }));

        if ((ProtocolState)saveRet != ProtocolState.Ok)
        {
            Debug.LogError(string.Format("[UserData] SaveUserDataAndReqQuestReward save failed, quest {0}", questId));
            if (callback != null)
                callback(false);
            yield break;
        }

        bool isDone = false;
        bool isSuccess = false;
        GameServerReqReward job = new GameServerReqReward();
        job.SetCallback((success) => { isDone = true; isSuccess = success; });
        job.Init((int)Const.RewardType.Reward_Quest, index, questId, date);
        while (!isDone)
            yield return null;

        if (callback != null)
            callback(isSuccess);
    }
}
