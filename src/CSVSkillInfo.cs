using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// SkillInfo row. The key is the skill id. Its levels (SkillLevelInfo rows of its skillType, from
/// level 1 up to the first missing level) are gathered by LoadLevelInfo.
/// </summary>
public class CSVSkillInfo
{
	public int key;
	public string name = string.Empty;
	public int skillType;
	public int grade;
	public int specialType;
	public int shopOrder;
	public int nameKey;
	public int statKey;
	public int iconAtlasIdx;
	public string iconName = string.Empty;
	public string previewURL = string.Empty;
	public string previewURLChina = string.Empty;

	private List<CSVSkillLevelInfo> m_levelInfo = new List<CSVSkillLevelInfo>();

	public int levelMax
	{
		get { return m_levelInfo.Count; }
	}

	public UIAtlas iconAtlas
	{
		get
		{
			UIAtlas[] atlas = AtlasManager.Inst.skillIcons;
			if (iconAtlasIdx < 0 || iconAtlasIdx >= atlas.Length)
			{
				return null;
			}

			return atlas[iconAtlasIdx];
		}
	}

	/// <summary>
	/// Skills aimed at an opponent have nothing to act on in a stage.
	/// </summary>
	public bool isLockedInStageMode
	{
		get
		{
			return specialType == (int)Const.SKILL_SPECIALTYPE.ATTACK_OTHER
				|| specialType == (int)Const.SKILL_SPECIALTYPE.ATTACK_OTHER_AREA
				|| specialType == (int)Const.SKILL_SPECIALTYPE.PASSIVE_OTHER;
		}
	}

	public static int GetKey(int skillId)
	{
		return skillId;
	}

	public void LoadLevelInfo()
	{
		m_levelInfo.Clear();

		CSVSkillLevelInfo info;
		for (int level = 1; CSVManager.Inst.skillLevelInfo.TryGetValue(CSVSkillLevelInfo.GetKey(skillType, level), out info); ++level)
		{
			m_levelInfo.Add(info);
		}
	}

	/// <summary>
	/// null for a level the skill does not have.
	/// </summary>
	public CSVSkillLevelInfo GetLevelInfo(int level)
	{
		if (level < 1 || level > m_levelInfo.Count)
		{
			return null;
		}

		return m_levelInfo[level - 1];
	}
}
