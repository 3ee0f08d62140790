/*
 * Holds the slot type, rank, and before and after values for Elo and coin that a PVP result popup
 * reads. The base class keeps the popup type and callback. Every field is set once in the
 * constructor and exposed read-only.
 */
using UnityEngine;

public class PVPGameResultParam : PopupParam
{
	private GameSlotType.SlotType	m_slotType;
	private int						m_rank;
	private int						m_fromEloNum;
	private	int						m_toEloNum;
	private int						m_fromCoin;
	private int						m_toCoin;

	/// <summary>
	/// Each argument is stored unchanged in its field, so no check is made on the rank or on how
	/// each from value compares with its to value, and no difference is stored.
	/// </summary>
	public PVPGameResultParam(PopupManager.PopupType popupType, 
            GameSlotType.SlotType slotType, 
            int rank, 
            int fromEloNum, 
            int toEloNum, 
            int fromCoin, 
            int toCoin, 
            Popup.Callback func) : base(popupType, func)
	{
		m_slotType = slotType;
		m_rank = rank;
		m_fromEloNum = fromEloNum;
		m_toEloNum = toEloNum;
		m_fromCoin = fromCoin;
		m_toCoin = toCoin;
	}

	public GameSlotType.SlotType slotType
	{
		get { return m_slotType; }
	}

	public int rank
	{
		get { return m_rank; }
	}

	public int fromEloNum
	{
		get { return m_fromEloNum; }
	}

	public int toEloNum
	{
		get { return m_toEloNum; }
	}

	public int fromCoin
	{
		get { return m_fromCoin; }
	}

	public int toCoin
	{
		get { return m_toCoin; }
	}
}
