using UnityEngine;

/// <summary>
/// SkillLevelInfo row: the params of one skill type at one level. The key is skillType * 100 +
/// level; levelMax is the highest level listed for the type.
/// </summary>
public class CSVSkillLevelInfo
{
	public const int KeySkillTypeMulti = 100;

	public int key;
	public string name = string.Empty;
	public int skillType;
	public int level;
	public int levelMax;
	public SecInt[] param;

	public CSVSkillLevelInfo()
	{
		param = new SecInt[(int)Const.SkillParamIndex.PARAM03 + 1];
		for (int i = 0; i < param.Length; ++i)
		{
			param[i] = new SecInt(0);
		}
	}

	public static int GetKey(int skillType, int level)
	{
		return skillType * KeySkillTypeMulti + level;
	}
}
