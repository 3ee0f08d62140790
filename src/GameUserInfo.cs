using UnityEngine;

/// <summary>
/// Who sits in which slot of a match: name, country (flag), Elo and team per slot index. Filled
/// before the stage loads (PagePVP for a match, GameStage for a stage), read by GameStage.LoadStage
/// to set up the slots and shown by the match intro (FadeInOutManager.EnableMatchToGameStage).
/// </summary>
public class GameUserInfo
{
	/// <summary>
	/// The user id of a seat without a player (GameSlotUIOther.InitUserInfo hides name and flag for it).
	/// </summary>
	public const string EmptyUserId = "Empty";

	public class SlotUser
	{
		public string userId = EmptyUserId;
		public string countryCode = "";
		public int eloNum = 0;
		public int teamIdx = 0;
		public bool isAI = false;

		public bool isEmpty
		{
			get { return userId == EmptyUserId; }
		}
	}

	private SlotUser[] m_slotUser = new SlotUser[GameStage.MaxSlotCount];
	private int m_mySlotIdx = 0;
	private GameSlotType.SlotType m_slotType = GameSlotType.SlotType.FFA1;

	public GameUserInfo()
	{
		Clear(GameSlotType.SlotType.FFA1, 0);
	}

	public int mySlotIdx
	{
		get { return m_mySlotIdx; }
	}

	public GameSlotType.SlotType slotType
	{
		get { return m_slotType; }
	}

	public SlotUser mySelf
	{
		get { return m_slotUser[m_mySlotIdx]; }
	}

	public SlotUser GetSlotUser(int slotIdx)
	{
		return m_slotUser[slotIdx];
	}

	/// <summary>
	/// Team of a slot: in Team4 slots 0 and 1 play against 2 and 3 (the teammate then sits in the
	/// third other-slot, GameSlotType.GetGameOtherSlotIdx); in FFA every slot is its own team.
	/// </summary>
	public static int GetTeamIdx(GameSlotType.SlotType slotType, int slotIdx)
	{
		return slotType == GameSlotType.SlotType.Team4 ? slotIdx / 2 : slotIdx;
	}

	/// <summary>
	/// Empties every seat for a new match of the slot type, the local player in mySlotIdx.
	/// </summary>
	public void Clear(GameSlotType.SlotType slotType, int mySlotIdx)
	{
		m_slotType = slotType;
		m_mySlotIdx = mySlotIdx;
		for (int i = 0; i < m_slotUser.Length; i++) {
			m_slotUser[i] = new SlotUser();
			m_slotUser[i].teamIdx = GetTeamIdx(slotType, i);
		}
	}

	public void SetSlotUser(int slotIdx, string userId, string countryCode, int eloNum, bool isAI)
	{
		SlotUser user = m_slotUser[slotIdx];
		user.userId = userId;
		user.countryCode = countryCode;
		user.eloNum = eloNum;
		user.isAI = isAI;
	}
}
