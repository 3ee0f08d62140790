using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//-----------------------------------------------------------------------------

/// <summary>
/// One board of the game: its blocks (BlockList), balls (UserBall), skill cards, HUD, state and
/// combo. As the player's board it takes the touch input (IGamePlayInput): press and drag aim,
/// release shoots, and then runs the turn: every block's turn end until all are done, the used
/// blocks released, the next lines from the BlockMapCreator moved in, every block's next turn
/// end until all are done, and the game is over once a box stands in the bottom row.
/// GameSlotOther replays an opponent's board on the same members.
/// </summary>
public class GameSlot : MonoBehaviour, IGamePlayInput
{
	#region Defines
	public enum State
	{
		Empty = 0,
		Wait,
		Ready,
		Play,
		Win,
		Lose,
		Disconnect,
		Max,
	}

	/// <summary>
	/// Where the player's turn is.
	/// </summary>
	public enum TurnStep
	{
		None = 0,
		Aim,
		Shot,
		TurnEnd,
		NextTurnEnd,
		End,
	}
	#endregion

	#region Public Variables
	public GameSlotUI m_gameSlotUI;
	public GameSkillList m_goGameSkillList;
	public UserBall m_goUserBall;
	public GamePlayInput m_goGamePlayInput;
	public GameObject m_parentBlock;
	public GameObject m_effectDepth;
	public GameObject m_parentScreenEffect;
	public GameObject m_effectDepthTop;
	public GameObject m_goBlackOut;
	public GameObject m_goTutorialSkillUsing;
	public GameObject m_goTutorialSkillEffect;
	public EffectParticle m_effectMirror;
	public UILabel m_goBallCount;
	public GameObject m_prefabSkillIcon;
	#endregion

	#region Protected Variables
	protected State m_state = State.Empty;
	protected int m_slotIdx = 0;
	protected int m_teamIdx = 0;
	protected int m_rank = 0;
	protected int m_comboCount = 0;
	protected bool m_isMySelf = false;
	protected BlockList m_blockList;
	protected EffectParticle m_effectBoxPoisonFogCreate;
	protected List<SkillData> m_useSkillData = new List<SkillData>();
	protected List<int> m_useSkillIndex = new List<int>();
	protected SkillData m_lastUseSkillData;
	protected List<SkillIcon> m_attackSkillIcon = new List<SkillIcon>();

	protected string m_userId = "";
	protected string m_countryCode = "";
	protected int m_ballKey = 0;
	protected int m_ballCountUI = 0;
	protected int m_ballCountMaxUI = 0;

	protected BlockMapCreator m_blockMapCreator;
	protected List<BlockInfo[]> m_blockMap = new List<BlockInfo[]>();
	protected int m_blockMapLineIdx = 0;
	protected int m_turn = 0;
	protected TurnStep m_turnStep = TurnStep.None;
	protected int m_initBallCount = 1;
	protected int m_durationNum = 1;

	protected int m_gamePoint = 0;
	protected int m_boxDestroyCount = 0;
	protected int m_boxDestroyCountTurn = 0;

	protected int m_receivePacketCount = 0;

	protected bool m_isBlackOut = false;
	protected int m_blackOutTurn = 0;
	protected int m_blackOutDisableTurn = 0;
	protected int m_mirrorTurn = 0;
	protected int m_skillLockTurn = 0;
	protected List<SkillData> m_passiveSkillData = new List<SkillData>();
	protected bool m_enableTutorialSkillUsing = false;
	protected bool m_enableTutorialSkillEffect = false;

	protected bool m_isPressed = false;
	protected bool m_isAimValid = false;
	protected GameTurnData m_turnData = new GameTurnData();
	#endregion

	#region Getter/Setter
	public State state { get { return m_state; } }
	public bool isPlaying { get { return m_state == State.Play || m_state == State.Disconnect; } }
	public bool isMirror { get { return m_mirrorTurn > 0; } }
	public bool isMySelf { get { return m_isMySelf; } }
	public int slotIdx { get { return m_slotIdx; } }
	public int teamIdx { get { return m_teamIdx; } }
	public int rank { get { return m_rank; } }
	public int comboCount { get { return m_comboCount; } }
	public int currAttackedCount { get { return m_gameSlotUI != null && m_gameSlotUI.goAttackedBlockList != null ? m_gameSlotUI.goAttackedBlockList.currCount : 0; } }
	public GameObject goAttackedBlockListCenter { get { return m_gameSlotUI.goAttackedBlockListCenter; } }
	public SkillData lastUseSkillData { get { return m_lastUseSkillData; } }
	public CSVBallInfo csvBallInfo
	{
		get
		{
			CSVBallInfo csv = null;
			CSVManager.Inst.ballInfo.TryGetValue(m_ballKey, out csv);
			return csv;
		}
	}
	public BlockList blockList { get { return m_blockList; } }
	public BlockMapCreator blockMapCreator { get { return m_blockMapCreator; } }
	public UserBall userBall { get { return m_goUserBall; } }
	public int turn { get { return m_turn; } }
	public TurnStep turnStep { get { return m_turnStep; } }
	public int gamePoint { get { return m_gamePoint; } }
	public int boxDestroyCount { get { return m_boxDestroyCount; } }
	public bool isBlackOut { get { return (m_isBlackOut || m_blackOutTurn > 0) && m_blackOutDisableTurn == 0; } }
	public int blackOutDisableTurn { get { return m_blackOutDisableTurn; } }
	public string userId { get { return m_userId; } }
	#endregion

	#region Unity Functions
	protected virtual void Awake()
	{
		GameObject parentBlock = m_parentBlock != null ? m_parentBlock : gameObject;
		GameObject effectDepth = m_effectDepth != null ? m_effectDepth : parentBlock;
		m_blockList = new BlockList(this, parentBlock, effectDepth);

		if (m_goGamePlayInput != null)
		{
			m_goGamePlayInput.Init(this);
		}
	}

	protected virtual void LateUpdate()
	{
		m_blockList.Update();
	}
	#endregion

	#region Init Functions
	/// <summary>
	/// The seat: slot index of the match and team.
	/// </summary>
	public void InitSlot(int slotIdx, int teamIdx)
	{
		m_slotIdx = slotIdx;
		m_teamIdx = teamIdx;
	}

	public virtual void Init()
	{
		StopCoroutine("CoPlayTurn");
		m_blockList.ReleaseAll();
		m_blockMap.Clear();
		m_blockMapLineIdx = 0;
		m_turn = 0;
		m_turnStep = TurnStep.None;
		m_rank = 0;
		m_gamePoint = 0;
		m_boxDestroyCount = 0;
		m_boxDestroyCountTurn = 0;
		m_mirrorTurn = 0;
		m_skillLockTurn = 0;
		m_blackOutTurn = 0;
		m_blackOutDisableTurn = 0;
		m_passiveSkillData.Clear();
		m_lastUseSkillData = null;
		m_isPressed = false;
		ResetSkillInfo();
		SetBlackOut(false);
		m_comboCount = 0;

		LoadPoisonFogCreate();
	}

	/// <summary>
	/// Where this board's lines come from: a stage's table (stageNum above 0) or the match table
	/// of the slot type. The first lines come in at once.
	/// </summary>
	public void InitBlockMap(GameSlotType.SlotType slotType, int stageNum)
	{
		m_blockMapCreator = stageNum > 0 ? new BlockMapCreator() : new BlockMapCreatorPVP();
		m_blockMapCreator.Init(slotType, stageNum);
		m_blockMap.Clear();
		m_blockMapLineIdx = 0;

		if (m_blockMapCreator.ballCount > 0)
		{
			m_initBallCount = m_blockMapCreator.ballCount;
		}
		if (m_blockMapCreator.durationNum > 0)
		{
			m_durationNum = m_blockMapCreator.durationNum;
		}
		if (m_blockMapCreator.csvStage != null)
		{
			SetBlackOut(m_blockMapCreator.csvStage.blackOut != 0);
		}

		AddNextLines(true);
	}

	public virtual void LoadPoisonFogCreate()
	{
		if (m_effectBoxPoisonFogCreate != null)
		{
			m_effectBoxPoisonFogCreate.Stop();
			m_effectBoxPoisonFogCreate.gameObject.SetActive(false);
		}
	}

	public virtual int GetLayerBall()
	{
		return LayerMask.NameToLayer("Ball");
	}

	public virtual int GetLayerBlock()
	{
		return LayerMask.NameToLayer("Block");
	}

	public virtual int GetLayerWall()
	{
		return LayerMask.NameToLayer("Wall");
	}

	public virtual void SetUserId(string userId, string countryCode)
	{
		m_userId = userId;
		m_countryCode = countryCode;
	}

	public virtual void InitUserBall(int charId, int initBallCount)
	{
		m_ballKey = charId;
		m_initBallCount = Mathf.Max(1, initBallCount);
		if (m_goUserBall != null)
		{
			m_goUserBall.Init(this, csvBallInfo, m_initBallCount);
		}
		InitBallUI(charId, m_initBallCount, m_initBallCount);
	}

	public virtual void InitGameFrame(GameSlotType.SlotType slotType, bool isTeamMySelf)
	{
		m_gameSlotUI.InitGameFrame(slotType, isTeamMySelf);
	}

	/// <summary>
	/// Makes a line's worth of each plain box ahead of play.
	/// </summary>
	public virtual void PreloadBlock()
	{
		List<CSVBlockInfo> group;
		if (CSVManager.Inst.blockGroup.TryGetValue(Const.BlockType.Box, out group))
		{
			for (int i = 0; i < group.Count; ++i)
			{
				m_blockList.PreloadBlock(group[i], GameValue.BBTAN_BLOCK_COUNT_X);
			}
		}
	}

	protected void InitBallUI(int ballKey, int ballCount, int maxCount)
	{
		m_ballKey = ballKey;
		m_ballCountUI = ballCount;
		m_ballCountMaxUI = maxCount;
		if (m_goBallCount != null)
		{
			m_goBallCount.text = "x" + maxCount;
		}
	}

	public virtual int GetInitBallCount()
	{
		return m_initBallCount;
	}

	/// <summary>
	/// A new box starts at the table's duration times the turn (the first turn is 1).
	/// </summary>
	public virtual int GetInitDuration()
	{
		return Mathf.Max(1, m_durationNum) * (m_turn + 1);
	}
	#endregion

	#region State Functions
	public virtual void SetState(State state, int rank)
	{
		m_state = state;
		m_rank = rank;

		switch (state)
		{
			case State.Play:
				if (m_isMySelf && m_turnStep == TurnStep.None)
				{
					m_turnStep = TurnStep.Aim;
					SaveTurnData(m_turnData);
				}
				break;

			case State.Win:
			case State.Lose:
				StopCoroutine("CoPlayTurn");
				m_turnStep = TurnStep.End;
				m_isPressed = false;
				if (m_goUserBall != null)
				{
					m_goUserBall.ShowAim(false);
				}
				break;
		}
	}

	public virtual void ReceiveLosePacket(int rank)
	{
		m_rank = rank;
	}

	public virtual void ReceiveDisconnectPacket(bool isDisconnect)
	{
		if (isDisconnect)
		{
			Debug.LogWarning(string.Format("[GameSlot] slot {0} disconnected", m_slotIdx));
		}
	}

	/// <summary>
	/// The base board reads nothing of the packet: it keeps count of what came.
	/// </summary>
	public virtual void AddReceivePacket(ReceivePacket packet)
	{
		m_receivePacketCount++;
	}

	public virtual bool IsShowingEffect()
	{
		if (m_effectMirror != null && m_effectMirror.gameObject.activeInHierarchy && m_effectMirror.IsPlaying())
		{
			return true;
		}

		return m_blockList.IsPlayingMiniAngel() || m_blockList.IsPlayingHiveBee() || m_blockList.IsPlayingIceFlower();
	}

	public virtual void SetShowLastLoseUI(bool show)
	{
		m_gameSlotUI.ShowLastLoseArrowAni(show);
	}

	/// <summary>
	/// The scene's game stage; null for a board without one (no StageManager in the scene).
	/// </summary>
	protected static GameStage FindGameStage()
	{
		if (GameObject.Find("StageManager") == null)
		{
			return null;
		}
		return GameStage.Inst;
	}
	#endregion

	#region Block Functions
	protected virtual void ChangeBlock(int x, int y, CSVBlockInfo csvBlockInfo, int initDuration, int duration, bool showCreateEffect)
	{
		m_blockList.ChangeBlock(x, y, csvBlockInfo, initDuration, duration, showCreateEffect);
	}

	/// <summary>
	/// The block goes from cell to cell (the cell it leaves is blank).
	/// </summary>
	protected virtual void MoveBlock(Vector2 from, Vector2 to, Block block)
	{
		int fx = (int)from.x;
		int fy = (int)from.y;
		int tx = (int)to.x;
		int ty = (int)to.y;
		if (block == null || BlockList.IsInBlockList(fx, fy) == false || BlockList.IsInBlockList(tx, ty) == false)
		{
			return;
		}

		BlockInfo[,] list = m_blockList.list;
		list[ty, tx].Release();
		list[ty, tx] = list[fy, fx];
		list[fy, fx].Reset();
		block.MoveToPos(tx, ty, Block.MoveDuration);
	}

	/// <summary>
	/// A box of this board reached zero: it counts and scores.
	/// </summary>
	public virtual void DestroyBox(BlockBox block)
	{
		m_boxDestroyCount++;
		m_boxDestroyCountTurn++;
		AddGamePointEvent(GameStage.GamePointEvent.BoxDestroy);
	}

	/// <summary>
	/// Points of the event (SystemValue GamePointBoxHit / GamePointBoxDestroy); a destroyed box
	/// scores more the more boxes went this turn (GamePointMultiTable).
	/// </summary>
	public void AddGamePointEvent(GameStage.GamePointEvent ev)
	{
		int point = 0;
		switch (ev)
		{
			case GameStage.GamePointEvent.BoxHit:
				point = (int)CSVManager.Inst.GetSystemValue(CSVSystemValue.Key.GamePointBoxHit);
				break;

			case GameStage.GamePointEvent.BoxDestroy:
				point = (int)CSVManager.Inst.GetSystemValue(CSVSystemValue.Key.GamePointBoxDestroy);
				point = point * GetGamePointMultiPercent(m_boxDestroyCountTurn) / 100;
				break;

			default:
				Debug.LogError("[GameSlot] Invalid GamePointEvent : " + ev);
				return;
		}
		m_gamePoint += point;
	}

	static int GetGamePointMultiPercent(int boxDestroyCount)
	{
		int percent = 100;
		List<CSVGamePointMultiTable> table = CSVManager.Inst.gamePointMultiTable;
		if (table == null)
		{
			return percent;
		}

		int best = -1;
		for (int i = 0; i < table.Count; ++i)
		{
			if (boxDestroyCount >= table[i].boxDestroyMin && table[i].boxDestroyMin > best)
			{
				best = table[i].boxDestroyMin;
				percent = table[i].multiplePercent;
			}
		}
		return percent;
	}

	/// <summary>
	/// The next lines come in at the top (row 0) and everything moves one row down, one line at
	/// a time.
	/// </summary>
	protected void AddNextLines(bool isFirst)
	{
		if (m_blockMapCreator == null)
		{
			return;
		}

		int lineCount = m_blockMapCreator.GetBlockNextTurnLineCount(isFirst);
		for (int i = 0; i < lineCount; ++i)
		{
			if (m_blockMapLineIdx >= m_blockMap.Count)
			{
				m_blockMapCreator.AddBlockMap(m_blockMap);
			}

			BlockInfo[] line = m_blockMap[m_blockMapLineIdx];
			for (int x = 0; x < GameValue.BBTAN_BLOCK_COUNT_X; ++x)
			{
				CSVBlockInfo csv = line[x].csvBlockInfo;
				if (csv == null || Const.Inst.IsBlockBlank((Const.BlockType)csv.blockType))
				{
					continue;
				}

				int duration = 1;
				if (Const.Inst.IsEnableBoxCount(csv))
				{
					duration = m_blockMapCreator.GetBlockDuration(m_blockMapLineIdx, x);
					if (duration <= 0)
					{
						duration = GetInitDuration();
					}
				}
				ChangeBlock(x, 0, csv, duration, duration, true);
			}
			m_blockMapLineIdx++;

			m_blockList.SetNextTurnChangePos(!isFirst);
		}
	}

	/// <summary>
	/// A finite stage is cleared when all its lines came in and no box is left.
	/// </summary>
	public bool IsStageClear()
	{
		return m_blockMapCreator != null && m_blockMapCreator.IsEndBlockMap(m_blockMapLineIdx) && m_blockList.IsEmpty();
	}
	#endregion

	#region Input Functions
	/// <summary>
	/// Aim is taken only from the player's board while it waits for a shot.
	/// </summary>
	public bool IsEnableShot()
	{
		return m_isMySelf && m_state == State.Play && m_turnStep == TurnStep.Aim && m_goUserBall != null;
	}

	public void Press(bool pressed, Vector2 world, Vector2 local)
	{
		if (pressed)
		{
			if (IsEnableShot() == false)
			{
				return;
			}

			m_isPressed = true;
			SetAim(local);
			return;
		}

		if (m_isPressed == false)
		{
			return;
		}

		m_isPressed = false;
		m_goUserBall.ShowAim(false);
		if (IsEnableShot() && m_isAimValid)
		{
			Shot();
		}
	}

	public void Drag(Vector2 world, Vector2 local)
	{
		if (m_isPressed == false || IsEnableShot() == false)
		{
			return;
		}

		SetAim(local);
	}

	/// <summary>
	/// Aims from the ball's start towards the touch (board space). Aims flatter than
	/// SystemValue DragAngleMin above the floor are not taken: the release then does not shoot.
	/// </summary>
	void SetAim(Vector2 local)
	{
		Vector2 dir = local - (Vector2)m_goUserBall.startPos;
		float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
		float angleMin = CSVManager.Inst.GetSystemValue(CSVSystemValue.Key.DragAngleMin);

		m_isAimValid = dir.sqrMagnitude > 0f && angle >= angleMin && angle <= 180f - angleMin;
		if (m_isAimValid)
		{
			m_goUserBall.SetDirection(dir);
		}
		m_goUserBall.ShowAim(m_isAimValid);

		GameStage gameStage = FindGameStage();
		if (gameStage != null)
		{
			gameStage.ResetWaitInputTime();
		}
	}

	/// <summary>
	/// Shoots the board's balls the way it aims and runs the turn.
	/// </summary>
	public void Shot()
	{
		ShotBall(GetInitBallCount());
		m_turnStep = TurnStep.Shot;
		StopCoroutine("CoPlayTurn");
		StartCoroutine("CoPlayTurn");

		GameStage gameStage = FindGameStage();
		if (gameStage != null)
		{
			gameStage.ResetWaitInputBallShotTime();
		}
	}

	protected void ShotBall(int ballCount)
	{
		m_boxDestroyCountTurn = 0;
		m_goUserBall.ShotBall(ballCount);
	}

	protected void SetUserBallNextPos()
	{
		m_goUserBall.SetNextPos();
	}
	#endregion

	#region Turn Functions
	IEnumerator CoPlayTurn()
	{
		while (m_goUserBall.IsShotEnd() == false)
		{
			yield return null;
		}

		m_turnStep = TurnStep.TurnEnd;
		SetUserBallNextPos();

		m_blockList.StartTurnEnd();
		while (m_blockList.IsEndTurnEnd() == false)
		{
			yield return null;
		}
		m_blockList.DestroyUsedBlock();
		m_blockList.ReleaseBlockByPosY();

		EndTurnCombo();
		UpdateTurnCount();
		CreateAttackedBlock();

		m_turn++;
		m_turnStep = TurnStep.NextTurnEnd;
		AddNextLines(false);

		m_blockList.StartNextTurnEnd();
		while (m_blockList.IsEndNextTurnEnd() == false)
		{
			yield return null;
		}

		if (m_blockList.IsGameOver())
		{
			SetGameOver();
			yield break;
		}

		if (IsStageClear())
		{
			SetState(State.Win, GameValue.GameWinRank);
			yield break;
		}

		m_turnStep = TurnStep.Aim;
		SaveTurnData(m_turnData);
	}

	/// <summary>
	/// The board lost: its rank is the count still playing (itself included), and the match is
	/// told.
	/// </summary>
	protected void SetGameOver()
	{
		GameStage gameStage = FindGameStage();
		int rank = 1;
		if (gameStage != null && gameStage.gameSlots[m_slotIdx] == this)
		{
			rank = gameStage.gameStrategy.GetPlayingCount();
		}

		SetState(State.Lose, rank);

		if (gameStage != null && gameStage.gameSlots[m_slotIdx] == this)
		{
			gameStage.gameStrategy.SetGameLose(m_slotIdx);
		}
	}

	/// <summary>
	/// The combo of the turn attacks the other teams' boards (GameStage.GetAttackedBlockCountByCombo);
	/// blocks waiting to attack this board take the attack first.
	/// </summary>
	void EndTurnCombo()
	{
		GameStage gameStage = FindGameStage();
		if (gameStage != null && gameStage.gameMode != Const.GameMode.Stage && gameStage.gameSlots[m_slotIdx] == this)
		{
			int attackCount = gameStage.GetAttackedBlockCountByCombo(m_comboCount);
			if (attackCount > 0 && currAttackedCount > 0)
			{
				Vector2 discount = GameSlotType.Inst.GetDiscountForDestroyAttackedBlock(currAttackedCount, attackCount);
				DiscountAttacked(m_slotIdx, 0, (int)discount.x, false, false);
				attackCount -= (int)discount.y;
			}

			for (int i = 0; i < gameStage.gameSlots.Length && attackCount > 0; ++i)
			{
				GameSlot other = gameStage.gameSlots[i];
				if (other != null && other != this && other.teamIdx != m_teamIdx && other.isPlaying)
				{
					GameSlot target = other.isMirror ? this : other;
					target.AddAttackedBlock(m_slotIdx, 0, attackCount);
				}
			}
		}

		ResetCombo();
	}

	/// <summary>
	/// Blocks that will attack this board (the HUD's attacked count), sent by board fromSlotIdx.
	/// </summary>
	public void AddAttackedBlock(int fromSlotIdx, int sendIdx, int count)
	{
		if (m_gameSlotUI != null && m_gameSlotUI.goAttackedBlockList != null)
		{
			m_gameSlotUI.SetAttackedBlockCount(currAttackedCount + count);
		}
	}

	protected void DiscountAttacked(int slotIdx, int sendIdx, int discount, bool byCreated, bool isSend)
	{
		if (discount <= 0 || m_gameSlotUI == null)
		{
			return;
		}

		m_gameSlotUI.SetAttackedBlockCount(Mathf.Max(0, currAttackedCount - discount));
		m_gameSlotUI.ShowAttackedDiscount(byCreated);
	}

	/// <summary>
	/// Waiting attackers come onto the board as attacked boxes in the blank cells of row 1 (the
	/// line that just came in), as many as fit; attackedDiscount is how many came.
	/// </summary>
	protected List<GameEventBlockData> GetCreateBlockByAttackedCombo(out int attackedDiscount)
	{
		List<GameEventBlockData> result = new List<GameEventBlockData>();
		attackedDiscount = 0;

		int count = currAttackedCount;
		CSVBlockInfo csv = GetBlockInfo(Const.BlockType.Box, (int)BlockMapCreator.BoxIndex.Attacked);
		if (count <= 0 || csv == null)
		{
			return result;
		}

		List<Vector2> posList = m_blockList.GetBlockBlankPosList(0, GameValue.BBTAN_BLOCK_COUNT_X - 1, 1, 1);
		BaseShuffle.ShuffleList(posList);
		for (int i = 0; i < Mathf.Min(count, posList.Count); ++i)
		{
			result.Add(new GameEventBlockData((int)posList[i].x, (int)posList[i].y, csv));
		}
		attackedDiscount = result.Count;
		return result;
	}

	void CreateAttackedBlock()
	{
		int attackedDiscount;
		List<GameEventBlockData> list = GetCreateBlockByAttackedCombo(out attackedDiscount);
		if (list.Count == 0)
		{
			return;
		}

		int duration = GetInitDuration() * GameSlotType.Inst.GetAttackedBlockInitDurationPercent() / 100;
		for (int i = 0; i < list.Count; ++i)
		{
			ChangeBlock(list[i].x, list[i].y, list[i].csv, Mathf.Max(1, duration), Mathf.Max(1, duration), true);
		}
		DiscountAttacked(m_slotIdx, 0, attackedDiscount, true, false);
	}

	protected static CSVBlockInfo GetBlockInfo(Const.BlockType blockType, int blockIndex)
	{
		List<CSVBlockInfo> group;
		if (CSVManager.Inst.blockGroup.TryGetValue(blockType, out group))
		{
			for (int i = 0; i < group.Count; ++i)
			{
				if (group[i].blockIndex == blockIndex)
				{
					return group[i];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Turn counts of the skills and the blackout go down at each turn end.
	/// </summary>
	protected void UpdateTurnCount()
	{
		if (m_mirrorTurn > 0)
		{
			m_mirrorTurn--;
		}
		if (m_skillLockTurn > 0)
		{
			m_skillLockTurn--;
			if (m_skillLockTurn == 0 && m_goGameSkillList != null)
			{
				m_goGameSkillList.SetLock(false);
			}
		}
		if (m_blackOutTurn > 0)
		{
			m_blackOutTurn--;
		}
		if (m_blackOutDisableTurn > 0)
		{
			m_blackOutDisableTurn--;
		}
		UpdateBlackOut();
	}

	/// <summary>
	/// Lights the board for turn turn ends (a jellyfish's work); 0 lets a blackout darken it again.
	/// </summary>
	public void SetBlackOutDisableTurn(int turn)
	{
		m_blackOutDisableTurn = Mathf.Max(0, turn);
		UpdateBlackOut();
	}

	public void SetBlackOut(bool blackOut)
	{
		m_isBlackOut = blackOut;
		UpdateBlackOut();
	}

	void UpdateBlackOut()
	{
		if (m_goBlackOut != null)
		{
			m_goBlackOut.SetActive(isBlackOut);
		}
	}
	#endregion

	#region Combo Functions
	protected void SetCombo(int combo)
	{
		m_comboCount = combo;
		if (m_gameSlotUI != null)
		{
			m_gameSlotUI.SetCombo(combo > 0, combo);
		}
	}

	protected void ResetCombo()
	{
		m_comboCount = 0;
		if (m_gameSlotUI != null)
		{
			m_gameSlotUI.SetCombo(false);
		}
	}
	#endregion

	#region Skill Functions
	protected void InitSkillInfo(SkillData[] skillData, bool[] isActive)
	{
		m_goGameSkillList.Init(this, skillData, isActive);
	}

	protected void ResetSkillInfo()
	{
		m_useSkillData.Clear();
		m_useSkillIndex.Clear();
	}

	public void AddUseSkillList(int index, SkillData skillData)
	{
		if (skillData == null)
		{
			return;
		}

		m_useSkillIndex.Add(index);
		m_useSkillData.Add(skillData);
	}

	/// <summary>
	/// Uses the skills added since the last call: their cards go (GameSkillList.UseGameSkillSlot)
	/// and each takes effect; lastUseSkillData is the last of them.
	/// </summary>
	public virtual void UseSkillList()
	{
		int first = m_useSkillData.Count - m_useSkillIndex.Count;
		for (int i = 0; i < m_useSkillIndex.Count; ++i)
		{
			SkillData skillData = m_useSkillData[first + i];
			if (m_goGameSkillList != null)
			{
				m_goGameSkillList.UseGameSkillSlot(m_useSkillIndex[i], m_isMySelf);
			}
			m_lastUseSkillData = skillData;
			ApplySkill(skillData);
		}
		m_useSkillIndex.Clear();
	}

	/// <summary>
	/// What a used skill does on this board: a ball skill rides on the next shot, a mirror turns
	/// the next attack back, an attack skill goes to the other teams' boards.
	/// </summary>
	protected virtual void ApplySkill(SkillData skillData)
	{
		switch (skillData.skillType)
		{
			case Const.SkillType.Electric:
			case Const.SkillType.ClaymoreBall:
				if (m_goUserBall != null)
				{
					m_goUserBall.SetShotSkill(skillData);
				}
				break;

			case Const.SkillType.Mirror:
				m_mirrorTurn = Mathf.Max(1, skillData.GetParam(0));
				break;

			case Const.SkillType.BlackOut:
			case Const.SkillType.SkillLock:
				if (m_isMySelf)
				{
					ShowSkillAttackArrow(skillData);
				}
				break;

			default:
				Debug.LogWarning("[GameSlot] Skill has no effect on this board : " + skillData.skillType);
				break;
		}
	}

	/// <summary>
	/// The attack skill reaches every other team's board that still plays.
	/// </summary>
	protected void ShowSkillAttackArrow(SkillData skillData)
	{
		GameStage gameStage = FindGameStage();
		if (gameStage == null)
		{
			return;
		}

		for (int i = 0; i < gameStage.gameSlots.Length; ++i)
		{
			GameSlot other = gameStage.gameSlots[i];
			if (other != null && other.teamIdx != m_teamIdx && other.isPlaying)
			{
				other.ReceiveSkillAttack(skillData);
			}
		}
	}

	/// <summary>
	/// A passive skill stays in effect on this board only; it joins the board's passive skills.
	/// </summary>
	protected void ShowSkillPassiveArrow(SkillData skillData)
	{
		if (skillData != null && m_passiveSkillData.Contains(skillData) == false)
		{
			m_passiveSkillData.Add(skillData);
		}
		AddSkillIcon(skillData);
	}

	/// <summary>
	/// Another board's attack skill: a blackout darkens this board, a skill lock locks its cards,
	/// each for the skill's turn ends (param 0, at least 1).
	/// </summary>
	public void ReceiveSkillAttack(SkillData skillData)
	{
		int turn = Mathf.Max(1, skillData.GetParam(0));
		AddSkillIcon(skillData);
		switch (skillData.skillType)
		{
			case Const.SkillType.BlackOut:
				m_blackOutTurn = turn;
				UpdateBlackOut();
				break;

			case Const.SkillType.SkillLock:
				m_skillLockTurn = turn;
				if (m_goGameSkillList != null)
				{
					m_goGameSkillList.SetLock(true);
				}
				break;
		}
	}

	/// <summary>
	/// A turn skill (GuardBlock, Gravity: its blocks come at the board's turn ends) shows its icon
	/// on the board's skill grid, counting param 0 down (GameSlotOther.UpdateInteractiveTurn); a
	/// skill that comes again adds to what its icon has left.
	/// </summary>
	protected void AddSkillIcon(SkillData skillData)
	{
		if (skillData == null || m_prefabSkillIcon == null || (skillData.skillType != Const.SkillType.GuardBlock && skillData.skillType != Const.SkillType.Gravity))
		{
			return;
		}

		SkillIcon icon = GetSkillAttackIcon(skillData.skillId);
		if (icon == null)
		{
			icon = NGUITools.AddChild(m_gameSlotUI.parentSkillAttack, m_prefabSkillIcon).GetComponent<SkillIcon>();
			m_attackSkillIcon.Add(icon);
		}
		icon.gameObject.SetActive(true);
		icon.Init(skillData, true, icon.param + skillData.GetParam(0));
		m_gameSlotUI.gridSkillAttack.Reposition();
	}

	protected bool IsSkillLock()
	{
		return m_skillLockTurn > 0;
	}

	/// <summary>
	/// Skill cards can be used while the board waits for its shot.
	/// </summary>
	public bool IsEnableUseSkill()
	{
		return m_state == State.Play && m_turnStep == TurnStep.Aim && IsSkillLock() == false;
	}

	public void SetEnableTutorialSkillUsing(bool enable)
	{
		m_enableTutorialSkillUsing = enable;
		if (m_goTutorialSkillUsing != null)
		{
			m_goTutorialSkillUsing.SetActive(enable);
		}
	}

	public void SetEnableTutorialSkillEffect(bool enable)
	{
		m_enableTutorialSkillEffect = enable;
		if (m_goTutorialSkillEffect != null)
		{
			m_goTutorialSkillEffect.SetActive(enable);
		}
	}

	/// <summary>
	/// Skill icons of turn skills still counting down (their index in the list).
	/// </summary>
	protected List<int> GetOnTurnSkillList()
	{
		List<int> result = new List<int>();
		for (int i = 0; i < m_attackSkillIcon.Count; ++i)
		{
			if (m_attackSkillIcon[i] != null && m_attackSkillIcon[i].gameObject.activeSelf && m_attackSkillIcon[i].isTurn && m_attackSkillIcon[i].param > 0)
			{
				result.Add(i);
			}
		}
		return result;
	}

	protected SkillIcon GetSkillAttackIcon(int skillId)
	{
		for (int i = 0; i < m_attackSkillIcon.Count; ++i)
		{
			if (m_attackSkillIcon[i] != null && m_attackSkillIcon[i].skillData != null && m_attackSkillIcon[i].skillData.skillId == skillId)
			{
				return m_attackSkillIcon[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Boxes a gravity skill moves: live boxes from the bottom row up (dir 0) or the top row down
	/// (dir 1), rows at least gap from the edge; shuffle mixes each row.
	/// </summary>
	protected List<Vector2> GetGravityFromList(int dir, int gap, bool shuffle)
	{
		List<Vector2> result = new List<Vector2>();
		for (int i = gap; i < GameValue.BBTAN_BLOCK_COUNT_Y; ++i)
		{
			int y = dir == 0 ? GameValue.BBTAN_BLOCK_COUNT_Y - 1 - i : i;
			List<Vector2> row = new List<Vector2>();
			for (int x = 0; x < GameValue.BBTAN_BLOCK_COUNT_X; ++x)
			{
				BlockBox box = m_blockList.GetBlockBox(x, y);
				if (box != null && box.duration > 0)
				{
					row.Add(new Vector2(x, y));
				}
			}
			if (shuffle)
			{
				BaseShuffle.ShuffleList(row);
			}
			result.AddRange(row);
		}
		return result;
	}

	/// <summary>
	/// Blank cells of row to, where the gravity skill puts the boxes.
	/// </summary>
	protected List<Vector2> GetGravityToList(int to)
	{
		List<Vector2> result = m_blockList.GetBlockBlankPosList(0, GameValue.BBTAN_BLOCK_COUNT_X - 1, to, to);
		BaseShuffle.ShuffleList(result);
		return result;
	}

	public void ShowMirrorEffect()
	{
		if (m_effectMirror != null)
		{
			m_effectMirror.gameObject.SetActive(true);
			m_effectMirror.Play();
		}
	}
	#endregion

	#region Save Load Functions
	public void SaveTurnData(GameTurnData data)
	{
		data.turn = m_turn;
		data.blockMapLineIdx = m_blockMapLineIdx;
		if (m_goUserBall != null)
		{
			data.ballStartPos.x = m_goUserBall.startPos.x;
			data.ballStartPos.y = m_goUserBall.startPos.y;
		}
		data.boxDestroyCount = m_boxDestroyCount;
		m_blockList.SaveToBlockData(data.blockDataList);
	}

	public void LoadTurnData(GameTurnData data)
	{
		StopCoroutine("CoPlayTurn");
		m_turn = data.turn;
		m_blockMapLineIdx = data.blockMapLineIdx;
		m_boxDestroyCount = data.boxDestroyCount;
		m_blockList.LoadFromBlockData(data.blockDataList);
		if (m_goUserBall != null)
		{
			m_goUserBall.ResetBall();
			m_goUserBall.SetStartPos(new Vector3(data.ballStartPos.x, data.ballStartPos.y, 0));
		}
		if (m_state == State.Play)
		{
			m_turnStep = TurnStep.Aim;
		}
	}
	#endregion
}
