using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// UserData.inven: the skill cards the player owns and the skills put into the slots.
/// </summary>
public class UserInven
{
    private List<SkillData> m_skillData = new List<SkillData>();
    private int[] m_slotSkillId = new int[Const.SkillSlotMax];

    public List<SkillData> skillData { get { return m_skillData; } }

    /// <summary>
    /// Null when the player does not own the skill.
    /// </summary>
    public SkillData GetSkillData(int skillId)
    {
        for (int i = 0; i < m_skillData.Count; ++i)
        {
            if (m_skillData[i].skillId == skillId)
                return m_skillData[i];
        }
        return null;
    }

    /// <summary>
    /// Adds cards of a skill; a skill not owned yet starts at level 1. Returns true for a new skill.
    /// </summary>
    public bool AddSkillCard(CSVSkillInfo csv, int addCount)
    {
        SkillData data = GetSkillData(csv.key);
        if (data != null)
        {
            data.Init(csv.key, data.count + addCount, data.level);
            return false;
        }

        data = new SkillData();
        data.Init(csv.key, addCount, 1);
        m_skillData.Add(data);
        return true;
    }

    /// <summary>
    /// One level up, not past the grade's maximum; the cards are a running total, so the count
    /// stays.
    /// </summary>
    public void UpgradeSkill(int skillId)
    {
        SkillData data = GetSkillData(skillId);
        if (data == null)
        {
            Debug.LogError(string.Format("[UserInven] UpgradeSkill, not owned skill {0}", skillId));
            return;
        }
        if (data.isLevelMax)
        {
            Debug.LogError(string.Format("[UserInven] UpgradeSkill, skill {0} is at max level", skillId));
            return;
        }
        data.Init(skillId, data.count, data.level + 1);
    }

    public int GetSlotSkillId(int slot)
    {
        if (slot < 0 || slot >= m_slotSkillId.Length)
            return 0;
        return m_slotSkillId[slot];
    }

    /// <summary>
    /// Only an owned skill goes into a slot; a skill already in another slot moves.
    /// </summary>
    public bool SetSlotSkill(int slot, int skillId)
    {
        if (slot < 0 || slot >= m_slotSkillId.Length || GetSkillData(skillId) == null)
            return false;

        for (int i = 0; i < m_slotSkillId.Length; ++i)
        {
            if (m_slotSkillId[i] == skillId)
                m_slotSkillId[i] = 0;
        }
        m_slotSkillId[slot] = skillId;
        return true;
    }

    public void Reset()
    {
        m_skillData.Clear();
        for (int i = 0; i < m_slotSkillId.Length; ++i)
            m_slotSkillId[i] = 0;
    }

    public void Save()
    {
        SecurityPlayerPrefs.SetInt("Skill_Count", m_skillData.Count);
        for (int i = 0; i < m_skillData.Count; ++i)
        {
            SecurityPlayerPrefs.SetInt(string.Format("Skill_Id{0:000}", i), m_skillData[i].skillId);
            SecurityPlayerPrefs.SetInt(string.Format("Skill_Count{0:000}", i), m_skillData[i].count);
            SecurityPlayerPrefs.SetInt(string.Format("Skill_Level{0:000}", i), m_skillData[i].level);
        }
        for (int i = 0; i < m_slotSkillId.Length; ++i)
        {
            SecurityPlayerPrefs.SetInt(string.Format("Skill_Slot{0}", i), m_slotSkillId[i]);
        }
    }

    /// <summary>
    /// A stored skill that the skill table no longer has is dropped.
    /// </summary>
    public void Load()
    {
        Reset();
        int count = SecurityPlayerPrefs.GetInt("Skill_Count", 0);
        for (int i = 0; i < count; ++i)
        {
            int id = SecurityPlayerPrefs.GetInt(string.Format("Skill_Id{0:000}", i), 0);
            int cnt = SecurityPlayerPrefs.GetInt(string.Format("Skill_Count{0:000}", i), 0);
            int level = SecurityPlayerPrefs.GetInt(string.Format("Skill_Level{0:000}", i), 1);
            if (id == 0 || GetSkillData(id) != null || !CSVManager.Inst.skillInfo.ContainsKey(id))
                continue;

            SkillData data = new SkillData();
            data.Init(id, cnt, level);
            m_skillData.Add(data);
        }
        for (int i = 0; i < m_slotSkillId.Length; ++i)
        {
            int id = SecurityPlayerPrefs.GetInt(string.Format("Skill_Slot{0}", i), 0);
            if (GetSkillData(id) != null)
                m_slotSkillId[i] = id;
        }
    }
}
