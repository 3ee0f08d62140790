using UnityEngine;

/// <summary>
/// A skill card held by a player: the skill (SkillInfo key), how many cards and its level. Params
/// come from the SkillLevelInfo row of the current level.
/// </summary>
public class SkillData
{
	public int skillId;
	public Const.SkillType skillType = Const.SkillType.None;
	public int level;
	public int count;
	public int grade;
	public int statKey;
	public CSVSkillInfo csv;

	public bool isLevelMax
	{
		get { return csv != null && level >= csv.levelMax; }
	}

	/// <summary>
	/// An unknown key is logged and leaves the data empty (SkillType.None).
	/// </summary>
	public void Init(int skillKey, int count, int level)
	{
		this.count = count;
		this.level = level;

		if (CSVManager.Inst.skillInfo.TryGetValue(skillKey, out csv) == false)
		{
			Debug.LogError("[SkillData] Init, invalid skill key : " + skillKey);
			skillId = skillKey;
			skillType = Const.SkillType.None;
			return;
		}

		skillId = csv.key;
		skillType = (Const.SkillType)csv.skillType;
		grade = csv.grade;
		statKey = csv.statKey;

		if (csv.GetLevelInfo(level) == null)
		{
			Debug.LogError(string.Format("[SkillData] Init, invalid level {0} of skill {1}", level, skillKey));
		}
	}

	/// <summary>
	/// The param (Const.SkillParamIndex) at the current level; 0 when there is none.
	/// </summary>
	public int GetParam(int index)
	{
		CSVSkillLevelInfo info = csv == null ? null : csv.GetLevelInfo(level);
		if (info == null || index < 0 || index >= info.param.Length)
		{
			return 0;
		}

		return info.param[index].Data;
	}
}
