using System.Collections.Generic;

/// <summary>
/// AILevelInfo row: an Elo range (inclusive), ball settings and Const.AISkillNum skills.
/// skillListNoInteractive holds the skills that are not CHANGE_BALL_POS or FEVER.
/// </summary>
public class CSVAILevelInfo
{
	/// <summary>
	/// AILevelInfo keys fetched by key only (never by Elo).
	/// </summary>
	public enum Key
	{
		AI_LV20 = 20,
		AI_LV21 = 21,
	}

	public int key;
	public string name = string.Empty;
	public int eloNumMin;
	public int eloNumMax;
	public int addBall;
	public int selectBallPercent;
	public bool enable;
	public List<AISkillInfo> skillList = new List<AISkillInfo>();
	public List<AISkillInfo> skillListNoInteractive = new List<AISkillInfo>();
}
