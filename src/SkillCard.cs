using UnityEngine;

/// <summary>
/// One skill card face: icon, level, grade frame, the number of uses left, the copy mark and the
/// disabled cover.
/// </summary>
public class SkillCard : MonoBehaviour
{
	/// <summary>
	/// Where the card is shown; GameSkillSlot is the hand of skills taken into a game.
	/// </summary>
	public enum State
	{
		GameSkillSlot,
	}

	public UISprite m_goIcon;
	public UILabel m_goLevel;
	public GameObject[] m_goGrade;
	public UILabel m_goCount;
	public GameObject m_goCopySkill;
	public GameObject m_goDisable;

	SkillData m_skillData;
	State m_state = State.GameSkillSlot;
	bool m_isEnabled = true;

	public SkillData skillData { get { return m_skillData; } }
	public State state { get { return m_state; } }
	public bool isEnabled { get { return m_isEnabled; } }

	/// <summary>
	/// count is the number of uses shown on the card (0 hides the badge); iconAtlasIdx picks the
	/// skill icon atlas (AtlasManager.skillIcons), as CSVSkillInfo.iconAtlasIdx does.
	/// </summary>
	public void Init(SkillData skillData, State state, bool isEnabled, bool isCopySkill, int count, int iconAtlasIdx)
	{
		m_skillData = skillData;
		m_state = state;
		m_isEnabled = isEnabled;

		m_goIcon.atlas = AtlasManager.Inst.skillIcons[iconAtlasIdx];
		m_goIcon.spriteName = skillData.csv.iconName;
		m_goLevel.SetParam(skillData.level);

		for (int i = 0; i < m_goGrade.Length; ++i)
		{
			m_goGrade[i].SetActive(i == skillData.grade);
		}

		m_goCount.gameObject.SetActive(count > 0);
		m_goCount.SetParam(count);

		m_goCopySkill.SetActive(isCopySkill);
		m_goDisable.SetActive(!isEnabled);
	}
}
