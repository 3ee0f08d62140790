using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The rules of the match around the slots: who plays (gameUserInfo), who has lost, when the match
/// is decided, the result popup and the way back to the lobby.
/// </summary>
public class GameStrategy
{
	private GameStage m_gameStage = null;
	private GameUserInfo m_gameUserInfo = new GameUserInfo();
	private bool m_isGameEnd = false;
	private List<int> m_loseSlotIdx = new List<int>();
	private Coroutine m_coGameEnd = null;

	/// <summary>
	/// How long the winner's shutter shows before the result popup of a match against the computer.
	/// </summary>
	public const float GameEndResultDelay = 3.0f;

	public GameStrategy(GameStage gameStage)
	{
		m_gameStage = gameStage;
	}

	public GameUserInfo gameUserInfo
	{
		get { return m_gameUserInfo; }
	}

	public bool isGameEnd
	{
		get { return m_isGameEnd; }
	}

	public void Init()
	{
		if (m_coGameEnd != null) {
			m_gameStage.StopCoroutine(m_coGameEnd);
			m_coGameEnd = null;
		}
		m_isGameEnd = false;
		m_loseSlotIdx.Clear();
	}

	/// <summary>
	/// Slots still playing. A slot that is losing asks this before it changes its state, so its
	/// rank is the count with itself still in it (the last of two is rank 2).
	/// </summary>
	public int GetPlayingCount()
	{
		int count = 0;
		GameSlot[] gameSlots = m_gameStage.gameSlots;
		for (int i = 0; i < gameSlots.Length; i++) {
			if (gameSlots[i] != null && gameSlots[i].isPlaying) {
				count++;
			}
		}
		return count;
	}

	private int GetPlayingTeamCount()
	{
		List<int> teams = new List<int>();
		GameSlot[] gameSlots = m_gameStage.gameSlots;
		for (int i = 0; i < gameSlots.Length; i++) {
			if (gameSlots[i] != null && gameSlots[i].isPlaying && !teams.Contains(gameSlots[i].teamIdx)) {
				teams.Add(gameSlots[i].teamIdx);
			}
		}
		return teams.Count;
	}

	/// <summary>
	/// A slot has lost (its state is already Lose). When at most one team is left playing, its
	/// slots win and the match ends.
	/// </summary>
	public void SetGameLose(int slotIdx)
	{
		if (!m_loseSlotIdx.Contains(slotIdx)) {
			m_loseSlotIdx.Add(slotIdx);
		}

		if (m_isGameEnd) {
			return;
		}

		if (GetPlayingTeamCount() > 1) {
			return;
		}

		m_isGameEnd = true;
		GameSlot[] gameSlots = m_gameStage.gameSlots;
		for (int i = 0; i < gameSlots.Length; i++) {
			if (gameSlots[i] != null && gameSlots[i].isPlaying) {
				gameSlots[i].SetState(GameSlot.State.Win, GameValue.GameWinRank);
			}
		}

		m_coGameEnd = m_gameStage.StartCoroutine(CoGameEnd());
	}

	/// <summary>
	/// Against the computer there is no server to send the result: when the local player won, the
	/// result (rank 1, Elo unchanged, no coins) follows the shutter. A local player who lost
	/// leaves through the lose screen's Exit instead.
	/// </summary>
	private IEnumerator CoGameEnd()
	{
		yield return new WaitForSeconds(GameEndResultDelay);

		GameSlotMySelf mySelf = m_gameStage.gameSlotMySelf;
		if (m_gameStage.gameMode == Const.GameMode.PVPAI && mySelf != null && !m_loseSlotIdx.Contains(mySelf.slotIdx)) {
			mySelf.SetGameResult(GameValue.GameWinRank, UserData.Inst.eloNum, UserData.Inst.eloNum, 0, 0);
			SetGameResult();
		}
	}

	/// <summary>
	/// Shows the match result from the values the local slot holds (rank, Elo and coins before
	/// and after); closing it goes back to the lobby's PVP page.
	/// </summary>
	public void SetGameResult()
	{
		GameSlotMySelf mySelf = m_gameStage.gameSlotMySelf;
		int rank = mySelf.gamePlayRankByServer;
		PopupManager.PopupType popupType = rank == GameValue.GameWinRank ? PopupManager.PopupType.PvpGameWin : PopupManager.PopupType.PvpGameLose;

		PopupManager.Inst.AddPopup(new PVPGameResultParam(popupType, m_gameStage.slotType, rank,
			mySelf.gameResultFromEloNum, mySelf.gameResultToEloNum, mySelf.gameResultFromCoin, mySelf.gameResultToCoin,
			CallbackGameResult));
	}

	private void CallbackGameResult(int ret)
	{
		GotoLobby(LobbyStage.Page.PVP, false);
	}

	/// <summary>
	/// Leaves the match: the lobby comes back (the game stage is rebuilt) on the given page.
	/// </summary>
	public void GotoLobby(LobbyStage.Page page, bool showTransition)
	{
		m_isGameEnd = true;
		m_gameStage.StopGame();
		StageManager.Inst.ChangeStage(StageManager.StageType.Lobby);
		LobbyStage.Inst.SetPage(page, showTransition);
	}
}
