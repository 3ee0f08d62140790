using UnityEngine;

/// <summary>
/// Opens the friend list for a friendly match of the given slot type (TeamMatchPopup passes Team4).
/// </summary>
public class FriendFriendlyMatchParam : PopupParam
{
	GameSlotType.SlotType m_slotType;

	public FriendFriendlyMatchParam(PopupManager.PopupType popupType, GameSlotType.SlotType slotType) : base(popupType, null)
	{
		m_slotType = slotType;
	}

	public GameSlotType.SlotType slotType { get { return m_slotType; } }
}
