using UnityEngine;

/// <summary>
/// Carries the one skill card of a reward to the get-skill-card popup.
/// </summary>
public class GetSkillCardParam : PopupParam
{
	private CardPackResultData m_data;

	public GetSkillCardParam(PopupManager.PopupType popupType, CardPackResultData data)
		:base(popupType, null)
	{
		m_data = data;
	}

	public CardPackResultData data { get { return m_data; }}
}
