using UnityEngine;

/// <summary>
/// The lobby's PVP page, entry LobbyPageList.PageIndex.PVP of the page list. StartGame seats the
/// players of a match and changes to the game stage.
/// </summary>
public class PagePVP : MonoBehaviour
{
	private static PagePVP m_inst = null;

	/// <summary>
	/// The PVP page of the current lobby (it may be inactive).
	/// </summary>
	public static PagePVP Inst
	{
		get {
			if (m_inst == null) {
				m_inst = LobbyStage.Inst.pageList.pageList[(int)LobbyPageList.PageIndex.PVP] as PagePVP;
			}
			return m_inst;
		}
	}

	void Awake()
	{
		m_inst = this;
	}

	/// <summary>
	/// With GameStage.isPVPAI the other seats of the slot type are taken by the computer: its level
	/// is the AI level for the player's Elo, its names come from the AI name table. Otherwise the
	/// match is against users, whom the game server seats.
	/// </summary>
	public void StartGame(GameSlotType.SlotType slotType)
	{
		GameStage gameStage = GameStage.Inst;
		GameUserInfo userInfo = gameStage.gameStrategy.gameUserInfo;
		userInfo.Clear(slotType, 0);
		gameStage.SetMySelfUser();

		if (gameStage.isPVPAI) {
			CSVAILevelInfo aiLevelInfo = CSVManager.Inst.GetAILevelInfo(UserData.Inst.eloNum);
			if (aiLevelInfo == null) {
				return;
			}

			int slotCount = GameSlotType.SlotCount[(int)slotType];
			CSVAIName[] aiNames = CSVManager.Inst.GetAINameRandom(slotCount - 1);
			int nameIdx = 0;
			for (int slotIdx = 0; slotIdx < slotCount; slotIdx++) {
				if (slotIdx == userInfo.mySlotIdx) {
					continue;
				}
				CSVAIName name = aiNames[nameIdx];
				nameIdx++;
				userInfo.SetSlotUser(slotIdx, ExLocalization.Instance.GetString(Const.StringKey(name.nickNameKey)), name.countryCode, UserData.Inst.eloNum, true);
			}
			gameStage.SetPVPGame(Const.GameMode.PVPAI, slotType, aiLevelInfo);
		} else {
			gameStage.SetPVPGame(Const.GameMode.PVPUser, slotType, null);
		}

		StageManager.Inst.ChangeStage(StageManager.StageType.Game);
	}
}
