using UnityEngine;

/// <summary>
/// A skill's icon on a board's skill grid: an attack skill that hit the board, or a passive one.
/// A turn icon (isTurn) counts its param down as turns pass (UpdateParam) and plays its active
/// effect when it runs out; isOn is set while that effect plays.
/// </summary>
public class SkillIcon : MonoBehaviour
{
	public UISprite m_spriteIcon;
	public UILabel m_labelParam;
	public TweenColor m_tweenBgColor;
	public GameObject m_goActiveEffect;

	public bool isOn = false;

	private SkillData m_skillData = null;
	private bool m_isTurn = false;
	private float m_param = 0;

	public SkillData skillData
	{
		get { return m_skillData; }
	}

	public bool isTurn
	{
		get { return m_isTurn; }
	}

	public float param
	{
		get { return m_param; }
	}

	public TweenColor tweenBgColor
	{
		get { return m_tweenBgColor; }
	}

	/// <summary>
	/// param is the count the icon shows (turns left for a turn icon).
	/// </summary>
	public void Init(SkillData skillData, bool isTurn, float param)
	{
		m_skillData = skillData;
		m_isTurn = isTurn;
		m_param = param;
		isOn = false;

		if (m_spriteIcon != null && skillData != null && skillData.csv != null) {
			m_spriteIcon.spriteName = skillData.csv.iconName;
		}
		if (m_goActiveEffect != null) {
			m_goActiveEffect.SetActive(false);
		}
		UpdateLabel();
	}

	public bool IsOn()
	{
		return isOn;
	}

	/// <summary>
	/// Adds to the count (a turn passing adds a negative count); it never goes below 0.
	/// </summary>
	public void UpdateParam(int add)
	{
		m_param = Mathf.Max(0, m_param + add);
		UpdateLabel();
	}

	/// <summary>
	/// Plays the background colour tween; show keeps the active effect on afterwards, false hides it.
	/// </summary>
	public void ShowSkillActiveEffect(bool show)
	{
		if (m_goActiveEffect != null) {
			m_goActiveEffect.SetActive(show);
		}
		if (m_tweenBgColor != null) {
			m_tweenBgColor.enabled = true;
			m_tweenBgColor.ResetToBeginning();
		}
	}

	private void UpdateLabel()
	{
		if (m_labelParam != null) {
			m_labelParam.gameObject.SetActive(m_isTurn);
			m_labelParam.text = ((int)m_param).ToString();
		}
	}
}
