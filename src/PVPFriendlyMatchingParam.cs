/*
 * Carries the friendly-match popup's starting step, an nid and a slot type, along with the base
 * popup type and callback; only the starting step can be changed after construction.
 */
using UnityEngine;

public class PVPFriendlyMatchingParam : PopupParam
{
	private PVPFriendlyMatchingPopup.Step	m_initStep;
	private int 							m_nid;
	private GameSlotType.SlotType			m_slotType;

	public PVPFriendlyMatchingParam(PopupManager.PopupType popupType, PVPFriendlyMatchingPopup.Step initStep, int nid, GameSlotType.SlotType slotType, Popup.Callback func) : base(popupType, func)
	{
		m_initStep = initStep;
		m_nid = nid;
		m_slotType = slotType;
	}

	public PVPFriendlyMatchingPopup.Step initStep
	{
		get { return m_initStep; }
		set { m_initStep = value; }
	}

	public int nid
	{
		get { return m_nid; }
	}

	public GameSlotType.SlotType slotType
	{
		get { return m_slotType; }
	}
}
