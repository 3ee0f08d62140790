/*
 * Carries the popup type, a callback and a current and next SkillData pair, exposed as read-only
 * properties.
 */
using UnityEngine;

public class SkillLevelUpParam : PopupParam
{
	private SkillData m_curr;
	private SkillData m_next;
	
	public SkillLevelUpParam(PopupManager.PopupType popupType, SkillData _curr, SkillData _next, Popup.Callback func)
		:base(popupType, func)
	{
		m_curr = _curr;
		m_next = _next;
	}

	public SkillData curr { get { return m_curr; }}
	public SkillData next { get { return m_next; }}
}
