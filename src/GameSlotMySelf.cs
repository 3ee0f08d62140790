using UnityEngine;

//-----------------------------------------------------------------------------

/// <summary>
/// The local player's board: it takes the touch input, its destroyed boxes make its combo, and
/// it keeps the match result shown at the end (rank, Elo and coins before and after).
/// </summary>
public class GameSlotMySelf : GameSlot
{
	#region Variables
	private int m_gamePlayRankByServer = 0;
	private int m_gameResultFromEloNum = 0;
	private int m_gameResultToEloNum = 0;
	private int m_gameResultFromCoin = 0;
	private int m_gameResultToCoin = 0;
	#endregion

	#region Getter/Setter
	public int gamePlayRankByServer { get { return m_gamePlayRankByServer; } }
	public int gameResultFromEloNum { get { return m_gameResultFromEloNum; } }
	public int gameResultToEloNum { get { return m_gameResultToEloNum; } }
	public int gameResultFromCoin { get { return m_gameResultFromCoin; } }
	public int gameResultToCoin { get { return m_gameResultToCoin; } }
	#endregion

	#region Unity Functions
	protected override void Awake()
	{
		m_isMySelf = true;

		base.Awake();
	}
	#endregion

	#region Init Functions
	/// <summary>
	/// Readies the board for the game stage's mode: the HUD, the balls and the first lines of the
	/// stage (or of the match's slot type).
	/// </summary>
	public override void Init()
	{
		base.Init();

		m_gamePlayRankByServer = 0;

		if (m_gameSlotUI != null)
		{
			m_gameSlotUI.Init(true, Const.EffectType.Empty, Const.EffectType.Empty);
		}

		GameStage gameStage = FindGameStage();
		if (gameStage != null)
		{
			InitBlockMap(gameStage.slotType, gameStage.gameMode == Const.GameMode.Stage ? gameStage.stageNum : -1);
			InitUserBall(GetBallKey(), GetInitBallCount());
		}
	}

	/// <summary>
	/// The board's ball: its BallInfo row, or the table's first one.
	/// </summary>
	int GetBallKey()
	{
		if (CSVManager.Inst.ballInfo.ContainsKey(m_ballKey))
		{
			return m_ballKey;
		}

		foreach (int key in CSVManager.Inst.ballInfo.Keys)
		{
			return key;
		}
		return m_ballKey;
	}
	#endregion

	#region State Functions
	/// <summary>
	/// The rank of a decided board is also the rank the result shows. Coming to Lose closes the
	/// shutter and then shows the lose screen; coming to Win closes the win shutter. The same
	/// state again (the server's exit result) shows nothing more.
	/// </summary>
	public override void SetState(State state, int rank)
	{
		State prevState = m_state;
		base.SetState(state, rank);

		if (state == State.Win || state == State.Lose)
		{
			m_gamePlayRankByServer = rank;
		}

		if (m_gameSlotUI == null || state == prevState)
		{
			return;
		}

		if (state == State.Lose)
		{
			m_gameSlotUI.ShowGameCloseShutterAndGameOver(rank);
		}
		else if (state == State.Win)
		{
			m_gameSlotUI.SetShowShutter(GameCloseShutter.ShutterState.Win, rank);
		}
	}

	/// <summary>
	/// The match result: rank, Elo before and after, coins before and after.
	/// </summary>
	public void SetGameResult(int rank, int fromEloNum, int toEloNum, int fromCoin, int toCoin)
	{
		m_gamePlayRankByServer = rank;
		m_gameResultFromEloNum = fromEloNum;
		m_gameResultToEloNum = toEloNum;
		m_gameResultFromCoin = fromCoin;
		m_gameResultToCoin = toCoin;
	}
	#endregion

	#region Block Functions
	/// <summary>
	/// Every box the player's balls destroy in a turn adds to the combo.
	/// </summary>
	public override void DestroyBox(BlockBox block)
	{
		base.DestroyBox(block);

		SetCombo(m_comboCount + 1);
	}
	#endregion
}
