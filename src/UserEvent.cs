/*
 * Tracks the player's daily quests and attendance record, saving them to SecurityPlayerPrefs,
 * reading them from server XML and posting modified quests back. Progress events enter through
 * AddQuest, which passes each matching quest to UpdateQuestData's per-type rules;
 * IsEnableQuestReward compares a quest's count to its CSV target. GetQuest, AddQuest,
 * IsEnableQuestReward and Load first call CheckTodayDateForQuest. That call regenerates the whole
 * list through InitQuestData when the list is empty or any entry's date differs from
 * UserData.Inst.dynamic.todayDate, so the list seen after these calls may differ from the one
 * before. The modified state lives only in the QuestData entries.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public class UserEvent
{
    private string debugName = "Event";
    
    private List<QuestData> m_questData = new List<QuestData>();
    private AttendData m_attendData = new AttendData();

    public List<QuestData> questData { get { return m_questData; } }
    public AttendData attendData { get { return m_attendData; } }
    
    /// <summary>
    /// True if at least one quest entry is flagged; attendance data has no flag and never counts,
    /// and an empty list reads as false.
    /// </summary>
    public bool isModified
    {
        get
        {
            for (int i = 0; i < m_questData.Count; ++i)
            {
                if (m_questData[i].isModified)
                    return true;
            }
            return false;
        }
    }

    public void SetModifiedFalse()
    {
        for (int i = 0; i < m_questData.Count; ++i)
        {
            m_questData[i].isModified = false;
        }
    }

    public void SetModified()
    {
        for (int i = 0; i < m_questData.Count; ++i)
        {
            m_questData[i].isModified = true;
        }
    }

    /// <summary>
    /// Leaves the quest list empty, so the next CheckTodayDateForQuest call generates a fresh set
    /// for today.
    /// </summary>
    public void Reset()
    {
        m_questData.Clear();
        m_attendData.Reset();

        SetModifiedFalse();
    }

    /// <summary>
    /// Writes the count first, then five keys per quest suffixed with its zero-padded three-digit
    /// position (position 7 gives "Quest_Id007"), then four attendance keys. Load reads the same
    /// keys back.
    /// </summary>
    public void Save()
    {
        SecurityPlayerPrefs.SetInt("Quest_Count", m_questData.Count);

        for (int j = 0; j < m_questData.Count; ++j)
        {
            SecurityPlayerPrefs.SetInt(string.Format("Quest_Id{0:000}", j), m_questData[j].questId);
            SecurityPlayerPrefs.SetInt(string.Format("Quest_Count{0:000}", j), m_questData[j].count);
            SecurityPlayerPrefs.SetInt(string.Format("Quest_Date{0:000}", j), m_questData[j].date);
            SecurityPlayerPrefs.SetInt(string.Format("Quest_Rewarded{0:000}", j), m_questData[j].isRewarded ? 1 : 0);
            SecurityPlayerPrefs.SetInt(string.Format("Quest_Modified{0:000}", j), m_questData[j].isModified ? 1 : 0);
        }

        SecurityPlayerPrefs.SetInt("Attend_StartDate", m_attendData.startDate);
        SecurityPlayerPrefs.SetInt("Attend_EndDate", m_attendData.endDate);
        SecurityPlayerPrefs.SetInt("Attend_LastDate", m_attendData.lastDate);
        SecurityPlayerPrefs.SetInt("Attend_RewardCount", m_attendData.rewardCount);
    }
    /// <summary>
    /// Rebuilds the list from the saved count; any missing key reads as 0 or false.
    /// </summary>
    public void Load()
    {
        m_questData.Clear();
        int questdataCount = SecurityPlayerPrefs.GetInt("Quest_Count", 0);
        for (int i = 0; i < questdataCount; ++i)
        {
            int id = SecurityPlayerPrefs.GetInt(string.Format("Quest_Id{0:000}", i), 0);
            int count = SecurityPlayerPrefs.GetInt(string.Format("Quest_Count{0:000}", i), 0);
            int date = SecurityPlayerPrefs.GetInt(string.Format("Quest_Date{0:000}", i), 0);
            bool isRewarded = SecurityPlayerPrefs.GetInt(string.Format("Quest_Rewarded{0:000}", i), 0) == 1;
            bool isModified = SecurityPlayerPrefs.GetInt(string.Format("Quest_Modified{0:000}", i), 0) == 1;
            // A stored id of 0 still adds a blank entry, so later entries keep their positions,
            // which are the indices GetQuest takes and SaveToServer sends as q_idx.
            if (id == 0)
            {
                QuestData data = new QuestData();
                m_questData.Add(data);
            }
            else
            {
                QuestData data = new QuestData();
                data.questId = id;
                data.count = count;
                data.date = date;
                data.isRewarded = isRewarded;
                data.isModified = isModified;
                m_questData.Add(data);
            }
        }

        m_attendData.Reset();
        m_attendData.startDate = SecurityPlayerPrefs.GetInt("Attend_StartDate", 0);
        m_attendData.endDate = SecurityPlayerPrefs.GetInt("Attend_EndDate", 0);
        m_attendData.lastDate = SecurityPlayerPrefs.GetInt("Attend_LastDate", 0);
        m_attendData.rewardCount = SecurityPlayerPrefs.GetInt("Attend_RewardCount", 0);        

        // If nothing was saved, or any saved quest is dated other than today, the loaded quests
        // are replaced by a newly generated set.
        CheckTodayDateForQuest(); //reset
    }

    /// <summary>
    /// Fills this list with the same QuestData objects held by data's list, not new ones, and
    /// assigns data.attendData to m_attendData.
    /// </summary>
    public void Copy(UserEvent data)
    {
        m_questData.Clear();

        for (int i = 0; i < data.questData.Count; ++i)
        {
            m_questData.Add(data.questData[i]);
        }

        m_attendData = data.attendData;
    }

    /// <summary>
    /// Returns false for a null node, for a non-zero response code after handing it to
    /// NetworkManager.Inst.ResponseFail, and for a missing quest_list or attend_list. With no
    /// response node it returns true and changes nothing.
    /// </summary>
    public bool LoadFromServer(XmlNode node)
    {
        if (node == null)
        {
            Debug.LogError("[UserStage] LoadFromServer node = null");
            return false;
        }

        XmlNode responseNode = node.SelectSingleNode("response");
        if (responseNode != null)
        {
            int code = responseNode.GetInnerValue("code").ToInt();
            if (code == 0)
            {
                XmlNode resultNode = responseNode.SelectSingleNode("data/quest_list");
                if (resultNode != null)
                {
                    m_questData.Clear();
                    XmlNodeList list = resultNode.SelectNodes("quest");
                    // Quests are placed by their idx attribute, not by document order, into an
                    // array sized by the number of quest nodes. With three nodes, idx values 0 to
                    // 2 fill it, and an idx of 3 is logged and skipped.
                    QuestData[] data = new QuestData[list.Count];
                    foreach (XmlNode questNode in list)
                    {
                        int idx = questNode.GetAttrValue("idx").ToInt();
                        int id = questNode.GetAttrValue("id").ToInt();
                        int cnt = questNode.GetAttrValue("cnt").ToInt();
                        int date = questNode.GetAttrValue("date").ToInt();
                        bool reward = questNode.GetAttrValue("reward").ToInt() == 1;

                        QuestData questdata = new QuestData();
                        questdata.questId = id;
                        questdata.count = cnt;
                        questdata.date = date;
                        questdata.isRewarded = reward;

                        if (idx < 0 || idx >= data.Length)
                        {
                            Debug.LogError("[UserEvent] LoadFromServer Error QuestList, Invalid Idx : " + idx);
                            continue;
                        }
                        data[idx] = questdata;                        
                    }

                    for (int i = 0; i < data.Length; ++i)
                    {
                        m_questData.Add(data[i]);
                    }
                }
                else
                {
                    Debug.LogError("[UserEvent] LoadFromServer Error!");
                    return false;
                }

                // This node is checked only after the quest list has been replaced, so a missing
                // attend_list returns false with the new quest data already in place.
                resultNode = responseNode.SelectSingleNode("data/attend_list");
                if (resultNode != null)
                {
                    m_attendData.Reset();
                    XmlNode attendNode = resultNode.SelectSingleNode("attend");
                    // Without an attend child, the attendance data stays reset to its defaults.
                    if (attendNode != null)
                    {
                        int start = attendNode.GetAttrValue("start").ToInt();
                        int end = attendNode.GetAttrValue("end").ToInt();
                        int last = attendNode.GetAttrValue("last").ToInt();
                        int rewardCnt = attendNode.GetAttrValue("rewardCnt").ToInt();

                        m_attendData.startDate = start;
                        m_attendData.endDate = end;
                        m_attendData.lastDate = last;
                        m_attendData.rewardCount = rewardCnt;
                    }
                }
                else
                {
                    Debug.LogError("[UserEvent] LoadFromServer Error!");
                    return false;
                }

                // Data just read from the server counts as in sync, so SaveToServer sends no quest
                // fields until a quest is flagged again.
                SetModifiedFalse();
                return true;
            }
            else
            {
                NetworkManager.Inst.ResponseFail(code);
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Sends only flagged quests and numbers the fields 0..n-1, while q_idx carries each quest's
    /// position in the list. If positions 1 and 4 are flagged, questcount is 2, q_idx[0] is 1 and
    /// q_idx[1] is 4. The flags are left set here.
    /// </summary>
    public void SaveToServer(Post message)
    {
        List<int> listIndex = new List<int>();
        List<QuestData> listSave = new List<QuestData>();
        for (int i = 0; i < m_questData.Count; ++i)
        {
            QuestData data = m_questData[i];
            if (data.isModified)
            {
                listSave.Add(data);
                listIndex.Add(i);
            }
        }

        if (listSave.Count > 0)
        {
            Debug.Log("[SaveToServer] UserEvent!!");
            message.AddField("quest", 1);
            message.AddField("questcount", listSave.Count);
            for (int i = 0; i < listSave.Count; ++i)
            {
                message.AddField(string.Format("q_idx[{0}]", i), listIndex[i]);
                message.AddField(string.Format("q_id[{0}]", i), listSave[i].questId);
                message.AddField(string.Format("q_cnt[{0}]", i), listSave[i].count);
                // The quest's target count from its CSV row, or 0 when the quest has no CSV row.
                message.AddField(string.Format("q_cntmax[{0}]", i), listSave[i].csvQuestInfo != null ? listSave[i].csvQuestInfo.count : 0);
                message.AddField(string.Format("q_date[{0}]", i), listSave[i].date);
                message.AddField(string.Format("q_rewarded[{0}]", i), listSave[i].isRewarded ? 1 : 0);
            }
        }
        else
        {
            // Tells the server that this message carries no quest data.
            message.AddField("quest", 0);
        }
    }

    /// <summary>
    /// An out-of-range index gets a new QuestData that is not in the list, so any change made to it
    /// is lost.
    /// </summary>
    public QuestData GetQuest(int index)
    {
        if (index < 0 || index >= m_questData.Count)
        {
            Debug.LogError(string.Format("[UserEvent] Error Index {0}/{1}", index, m_questData.Count));
            return new QuestData();
        }

        // The daily check runs before the lookup, so a stale list is regenerated first and the
        // entry returned belongs to today.
        CheckTodayDateForQuest();
        return m_questData[index];
    }

    /// <summary>
    /// The daily check runs first, so progress reported after the date changes lands on the new
    /// day's quests. Entries without a CSV row, or already rewarded, are skipped. Every other entry
    /// of the matching type is updated, so one event can advance several quests.
    /// </summary>
    public void AddQuest(Const.QuestType questType, int addCount, int param00, int param01, int param02, int param03)
    {
        CheckTodayDateForQuest();

        for (int i = 0; i < m_questData.Count; ++i)
        {
            if (m_questData[i].csvQuestInfo == null)
                continue;

            if (questData[i].isRewarded)
                continue;

            if (questData[i].questType == questType)
            {
                UpdateQuestData(m_questData[i], addCount, param00, param01, param02, param03);
            }
        }
    }

    /// <summary>
    /// Applies one event to one quest. Login, StageClear, PVPPlayWithFriend, ShowAd and
    /// PVPRankPointAdd always add. In the filtered types a CSV parameter of -1 usually accepts any
    /// event value, but PVPPlay's param01 and PurchaseShopItem's param00 use 0 for that,
    /// PVPPlayResult's param01 must match exactly, and PVPPlayCombo uses a minimum. Unknown types
    /// are only logged.
    /// </summary>
    void UpdateQuestData(QuestData questData, int addCount, int param00, int param01, int param02, int param03)
    {
        switch (questData.questType)
        {
            case Const.QuestType.Login:
                questData.count += addCount;
                break;
            case Const.QuestType.PVPPlay:
                //param00 : GameMode
                //param01 : WinCount
                //param02 : FriendMode
                if (questData.csvQuestInfo.param00 == -1 || questData.csvQuestInfo.param00 == param00)
                {
                    if (questData.csvQuestInfo.param01 == 0 || questData.csvQuestInfo.param01 == param01)
                    {
                        if (questData.csvQuestInfo.param02 == -1 || questData.csvQuestInfo.param02 == param02)
                            questData.count += addCount;
                    }
                }
                break;
            case Const.QuestType.PVPPlayResult:
                if (questData.csvQuestInfo.param00 == -1 || questData.csvQuestInfo.param00 == param00)
                {
                    if (questData.csvQuestInfo.param01 == param01)
                        questData.count += addCount;
                }
                break;
            case Const.QuestType.PVPPlayWin:
                //pvp이고 연승을 하려면 승리시에만 addCount = 1로 와야함
                //패배하면 addCount = 0로 와야함
                if (questData.csvQuestInfo.param00 == -1 || questData.csvQuestInfo.param00 == param00)
                {
                    // A loss (addCount 0) resets the streak only while the target is unmet. With a
                    // target of 3, a count of 2 drops to 0, but a count of 3 stays 3 because
                    // adding 0 changes nothing.
                    if (addCount == 0 && questData.count < questData.csvQuestInfo.count) //실패하고
                        questData.count = 0; //초기화                    
                    else
                        questData.count += addCount; //더하기                    
                }
                break;
            // Counts any combo at or above the CSV minimum: with param00 5 in the CSV, a combo of
            // 7 counts and a combo of 3 does not.
            case Const.QuestType.PVPPlayCombo:                
                //콤보
                if (questData.csvQuestInfo.param00 <= param00)
                    questData.count += addCount;
                break;
            case Const.QuestType.SkillCardUse:
                //SkillCard Use
                if (questData.csvQuestInfo.param00 == -1 || questData.csvQuestInfo.param00 == param00)
                {
                    if (questData.csvQuestInfo.param01 == -1 || questData.csvQuestInfo.param01 == param01)
                        questData.count += addCount;
                }
                break;
            case Const.QuestType.SkillCardGet:
                //param00: skillIndex
                //param01: SkillGrade
                if (questData.csvQuestInfo.param00 == -1 || questData.csvQuestInfo.param00 == param00)
                {
                    if (questData.csvQuestInfo.param01 == -1 || questData.csvQuestInfo.param01 == param01)
                        questData.count += addCount;
                }
                break;
            case Const.QuestType.PurchaseShopItem:
                //param00 : Currency
                if (questData.csvQuestInfo.param00 == 0 || questData.csvQuestInfo.param00 == param00)
                    questData.count += addCount;
                break;
            case Const.QuestType.SkillCardPackGacha:
                //SkillCardPack Use
                if (questData.csvQuestInfo.param00 == -1 || questData.csvQuestInfo.param00 == param00)
                    questData.count += addCount;
                break;
            case Const.QuestType.StageClear:
                questData.count += addCount;
                break;            
            // These two types store the reported total instead of adding to it, so the caller must
            // pass the current total, as InitQuestData does.
            case Const.QuestType.SkillCardMaxCount:
                //MaxCheck
                questData.count = addCount;
                break;            
            case Const.QuestType.SkillCardCount:
                questData.count = addCount;
                break;
            case Const.QuestType.PVPPlayWithFriend:
                questData.count += addCount;
                break;
            case Const.QuestType.ShowAd:
                questData.count += addCount;
                break;
            case Const.QuestType.PVPRankPointAdd:
                questData.count += addCount;
                break;
            default:
                Debug.LogError(string.Format("[UserEvent] UpdateQuest Invalid QuestType:{0}", questData.questType));
                break;
        }        
    }

    /// <summary>
    /// Eligible only when the quest has a CSV row, has not been rewarded and its count has reached
    /// the target; for example, a count of 5 against a target of 5 returns true.
    /// </summary>
    public bool IsEnableQuestReward(int index)
    {
        if (index < 0 || index >= m_questData.Count)
        {
            Debug.LogError(string.Format("[UserEvent] Error Index {0}/{1}", index, m_questData.Count));
            return false;
        }

        CheckTodayDateForQuest();

        QuestData data = m_questData[index];
        if (data.csvQuestInfo == null)
            return false;
        if (data.isRewarded)
            return false;

        return data.count >= data.csvQuestInfo.count;
    }

    //ui를 열때마다 매일체크
    public void CheckTodayDateForQuest()
    {
        // Dates are compared to this value only by equality, so any change in it, forward or
        // backward, starts a new quest set.
        int todayDate = UserData.Inst.dynamic.todayDate;

        bool isInitNewQuest = false;
        if (m_questData.Count == 0)
        {
            isInitNewQuest = true;
        }
        else
        {
            //퀘스트 날짜랑 오늘 날짜가 다르면 초기화
            for (int i = 0; i < m_questData.Count; ++i)
            {
                // One mismatching entry is enough to regenerate every quest, including those still
                // dated today.
                if (m_questData[i].date != todayDate)
                {
                    isInitNewQuest = true;
                    break;
                }
            }
        }

        if(isInitNewQuest)
            InitQuestData(todayDate);
    }    

    /// <summary>
    /// Rebuilds the list with one quest drawn from each of the CSV groups 0 to 5. Each new quest
    /// starts at count 0, carries the given date and is not rewarded.
    /// </summary>
    void InitQuestData(int date)
    {
        //이전걸 기억해두어서
        List<int> lastQuestIds = new List<int>();
        // Remembers the previous quest id of each of the six slots, with 0 for slots that did not
        // exist, so each group can avoid repeating its last quest.
        for (int i = 0; i < 6; ++i)
        {
            if (i >= m_questData.Count)
                lastQuestIds.Add(0);
            else
                lastQuestIds.Add(m_questData[i].questId);
        }

        m_questData.Clear();

        for (int i = 0; i < 6; ++i)
        {            
            List<CSVQuestInfo> groupQuests = CSVManager.Inst.questInfoGroup[i];
            if (groupQuests.Count == 0)
            {
                Debug.LogError(string.Format("[UserEvent] InitQuestData QuestInfoGroup[{0}] is Empty!", i));
                // An empty group adds no entry, so the list ends up shorter and every later quest
                // moves down one position.
                continue;
            }

            CSVQuestInfo csvQuestInfo;
            if (groupQuests.Count == 1)
            {
                // A single-entry group always uses that entry, without checking isEnable or the
                // previous id.
                csvQuestInfo = groupQuests[0];
            }
            else
            {
                List<int> probList = new List<int>();
                List<CSVQuestInfo> candidates = new List<CSVQuestInfo>();
                for(int j = 0; j < groupQuests.Count; ++j)
                {
					// Skipped entries are left out of both lists together, so probList and
					// candidates stay index-aligned for the weighted pick.
					if (groupQuests[j].key == lastQuestIds[i])
					{
						Debug.LogWarning(string.Format("[debug] InitQuestData QuestIdx:{0}, Ignore LastQuestId : {1}", i, lastQuestIds[i]));
						continue;
					}

                    if (!groupQuests[j].isEnable)
                        continue;

                    probList.Add(groupQuests[j].prob);
                    candidates.Add(groupQuests[j]);
                }

                // Weighted pick among the enabled entries of the group, excluding yesterday's id;
                // with none left, the group's first entry is used as for a single-entry group.
                int index = Help.GetRandomProbIndex(probList.ToArray());                
                csvQuestInfo = candidates.Count > 0 ? candidates[index] : groupQuests[0];
            }

            if(csvQuestInfo == null)
            {
                Debug.LogWarning(string.Format("[debug] InitQuestData Invalid CSVQuestInfo idx:{0}", i));
            }

            QuestData data = new QuestData();
            data.questId = csvQuestInfo.key;
            data.count = 0;
            data.date = date;
            data.isRewarded = false;
            m_questData.Add(data);
        }

        //OnLogin 퀘스트 1 처리
        //로그인을 오늘 안하면 퀘스트 생성시 count가 0이니까
        UserData.Inst.AddQuest(Const.QuestType.Login, 1, 0, 0, 0, 0);
        // New quests start at 0, so the two skill-card quests are given the current totals, which
        // those quest types store as absolute values.
        UserData.Inst.AddQuest(Const.QuestType.SkillCardCount, UserData.Inst.GetSkillCount(), 0, 0, 0, 0);
        UserData.Inst.AddQuest(Const.QuestType.SkillCardMaxCount, UserData.Inst.GetSkillLevelMaxCount(), 0, 0, 0, 0);
    }
}
