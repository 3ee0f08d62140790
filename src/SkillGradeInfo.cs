/*
 * Builds one grade's skill card figures from system values. Init looks up the maximum level, the
 * coin value and one card count per level, and GetSkillCountForLevel adds up those counts. The
 * wrappers behind the properties are assigned only in Init.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillGradeInfo
{
    private SecInt m_skillCountSum;
    private SecInt m_skillCardToCoin;
    private SecInt m_skillLvMax;
    private List<SecInt> m_skillUpgrade = new List<SecInt>();

    public SkillGradeInfo()
    {
    }

    public int skillCountSum
    {
        get { return m_skillCountSum.Data; }
    }

    public int skillCardToCoin
    {
        get { return m_skillCardToCoin.Data; }
    }

    public int skillLvMax
    {
        get { return m_skillLvMax.Data; }
    }

    public void Init(Const.SkillGrade grade)
    {
        // Indexed by (int)grade, so this order must match the grade numbering.
        CSVSystemValue.Key[] lv1CountKeys = new CSVSystemValue.Key[]
        {
            CSVSystemValue.Key.SkillCount_Lv1_Normal,
            CSVSystemValue.Key.SkillCount_Lv1_Rare,
            CSVSystemValue.Key.SkillCount_Lv1_Epic,
            CSVSystemValue.Key.SkillCount_Lv1_Legend,
        };

        m_skillCountSum = new SecInt(0);
        m_skillCardToCoin = new SecInt(0);
        m_skillLvMax = new SecInt(0);

        m_skillLvMax.Data = (int)CSVManager.Inst.GetSystemValue(CSVSystemValue.Key.SkillLvMax_Normal + (int)grade);
        m_skillCardToCoin.Data = (int)CSVManager.Inst.GetSystemValue(CSVSystemValue.Key.SkillCardToCoin_Normal + (int)grade);
        m_skillCountSum.Data = 0;

        // Clearing first lets Init be called again without appending to an earlier grade's list.
        m_skillUpgrade.Clear();
        for (int lp = 0; lp < m_skillLvMax.Data; lp++)
        {
            m_skillUpgrade.Add(new SecInt(0));
        }

        for (int lp = 0; lp < m_skillLvMax.Data; lp++)
        {
            // For Epic with max level 3, this reads keys 1030, 1031 and 1032 and adds each into
            // m_skillCountSum.
            var key = lv1CountKeys[(int)grade] + lp;
            int count = (int)CSVManager.Inst.GetSystemValue(key);
            m_skillUpgrade[lp].Data = count;
            m_skillCountSum.Data += count;
        }
    }

    /// <summary>
    /// Sums counts for the first level levels; zero or negative returns 0, and a level past the
    /// list stops at its end, so 10 on a four-level grade equals skillCountSum.
    /// </summary>
    public int GetSkillCountForLevel(int level)
    {
        int result = 0;
        for (int lp = 0; lp < level; lp++)
        {
            if (lp >= m_skillUpgrade.Count)
                break;

            result += m_skillUpgrade[lp].Data;
        }
        return result;
    }
}
