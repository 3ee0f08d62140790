using UnityEngine;

/// <summary>
/// An opponent's skill shown on its board: the skill icon, then the used mark once it is cast.
/// </summary>
public class SkillButton : MonoBehaviour
{
	public UISprite m_goIcon;
	public GameObject m_goUsed;

	int m_index = -1;
	SkillData m_skillData;

	public int index { get { return m_index; } }
	public SkillData skillData { get { return m_skillData; } }

	/// <summary>
	/// Shows the skill's icon with the used mark cleared.
	/// </summary>
	public void InitSkill(int index, SkillData skillData)
	{
		m_index = index;
		m_skillData = skillData;

		m_goIcon.atlas = skillData.csv.iconAtlas;
		m_goIcon.spriteName = skillData.csv.iconName;
		m_goUsed.SetActive(false);
	}

	public void SetUsed()
	{
		m_goUsed.SetActive(true);
	}
}
