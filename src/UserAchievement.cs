/*
 * Tracks the keys of completed achievements and persists them as a count plus one key per index.
 * CheckAndUpdate scans CSV rows of a given type, skips keys already in the list, tests the rest
 * against UserData stats, and reports each met one through PlatformAchievement. Only AddComplete
 * adds to the list, so a met achievement is reported again on every check until AddComplete
 * records it.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserAchievement
{
    /***********************************
            SimpleInfo
    ***********************************/
    List<int> m_achievementComplete = new List<int>();

    public void Reset()
    {
        m_achievementComplete.Clear();
    }

    public void Save()
    {
        SecurityPlayerPrefs.SetInt("AchiCount", m_achievementComplete.Count);
        for (int i = 0; i < m_achievementComplete.Count; ++i)
        {
            // Keys run Achi00, Achi01 and so on; index 100 or above just widens to Achi100.
            SecurityPlayerPrefs.SetInt(string.Format("Achi{0:00}", i), m_achievementComplete[i]);
        }
    }

    public void Load()
    {
        m_achievementComplete.Clear();

        int count = SecurityPlayerPrefs.GetInt("AchiCount", 0);
        for (int i = 0; i < count; ++i)
        {
            // A missing entry reads as -1 and is skipped, so the loaded list can be shorter than
            // the stored count.
            int idx = SecurityPlayerPrefs.GetInt(string.Format("Achi{0:00}", i), -1);
            if (idx == -1) continue;

            m_achievementComplete.Add(idx);
        }
    }

    bool IsAlreadyComplete(int idx)
    {
        for (int i = 0; i < m_achievementComplete.Count; ++i)
        {
            if (idx == m_achievementComplete[i])
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Most types compare one UserData value against param with &gt;=. SkillMaxLevel instead treats
    /// param as a skill grade and is met when any owned skill of that grade is at max level.
    /// Unlisted types are never complete.
    /// </summary>
    bool IsComplete(CSVAchievementInfo csv)
    {
        switch ((Const.AchievementType)csv.achiType)
        {
            case Const.AchievementType.PVPWinCount:
                if (UserData.Inst.pvp.winCount >= csv.param) return true;
                break;
            case Const.AchievementType.PVPPlayCount:
                if (UserData.Inst.pvp.playCount >= csv.param) return true;
                break;
            case Const.AchievementType.EloGrade:
                if (UserData.Inst.pvp.eloGrade >= csv.param) return true;
                break;
            case Const.AchievementType.SkillCount:
                if (UserData.Inst.inven.skillData.Count >= csv.param) return true;
                break;
            case Const.AchievementType.Coin:
                if (UserData.Inst.coin >= csv.param) return true;
                break;
            case Const.AchievementType.SkillMaxLevel:
                Const.SkillGrade grade = (Const.SkillGrade)csv.param;
                for (int i = 0; i < UserData.Inst.inven.skillData.Count; ++i)
                {
                    var data = UserData.Inst.inven.skillData[i];
                    if (data.grade == (int)grade && data.isLevelMax) return true;
                }
                break;
        }
        return false;
    }

    public void CheckAndUpdate(Const.AchievementType type)
    {
        var achiInfo = CSVManager.Inst.achiInfo;
        for (int i = 0; i < achiInfo.Count; ++i)
        {
            if (achiInfo[i].achiType == (int)type)
            {
                if (IsAlreadyComplete(achiInfo[i].key)) continue;

                if (IsComplete(achiInfo[i]))
                {
                    Debug.LogWarning(string.Format("[UserAchievement] Achievement Complete!! {0}:{1}", achiInfo[i].key, type));
                    UserData.Inst.PlatformAchievement(achiInfo[i]);
                }
            }
        }
    }

    /// <summary>
    /// Adds the key without checking for duplicates, so calling it twice stores the key twice.
    /// </summary>
    public void AddComplete(CSVAchievementInfo csv)
    {
        m_achievementComplete.Add(csv.key);
    }
}
