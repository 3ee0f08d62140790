/*
 * Drives an opponent's board in a block-and-ball match: it either replays game events sent by a
 * remote player or, in AI matches, creates those same events itself. AddReceivePacket queues
 * incoming packets under their leading index, and Update drains them one per frame in index order,
 * decoding each and applying it through ProcessGameData; a loading indicator and a skip-ahead
 * handle gaps that last too long. UpdateAI is started when an AI slot enters Play, and it builds
 * GameData objects and feeds them straight to ProcessGameData, so both paths share the same board
 * code. Combo attacks run as coroutines that set m_isAttacking, which holds the queue until their
 * arrows finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameSlotOther : GameSlot
{
	/// <summary>
	/// Wall objects moved onto this slot's wall layer by InitOtherIdx, so each opponent slot uses
	/// its own wall layer.
	/// </summary>
	public GameObject[] m_goWall;
	public GameObject m_goBallShotCannonUI;

	/// <summary>
	/// Which of the three opponent layer sets this slot uses. It stays -1 until InitOtherIdx, and
	/// the GetLayer methods index the static layer lists with it, so it must be 0, 1 or 2 before
	/// they run.
	/// </summary>
	private int m_gameSlotOtherIdx = -1;

	private UserBallOther m_userBallOther = null;
	/// <summary>
	/// True while an AttackByComboBlock coroutine runs; ProcessRecvGameDataPacket returns early
	/// while it is set, so no further packet is applied until the arrows finish.
	/// </summary>
	private bool m_isAttacking = false;
	public GameObject m_prefabComboBlockAttackArrow;
	/// <summary>
	/// Pool of arrow instances built in Awake; the attack coroutines reuse them, ResetComboAttack
	/// hides them and IsShowingEffect polls them.
	/// </summary>
	private List<ComboBlockAttackArrow> m_comboBlockAttackArrow = new List<ComboBlockAttackArrow>();

	/// <summary>
	/// Real time of the last applied packet, or of entering Play. Zero means the queue clock is not
	/// running, which disables both the loading indicator and the skip-ahead.
	/// </summary>
	private float m_lastProcessTime = 0;
	/// <summary>
	/// Pending packets keyed by their receive index; entries wait here until m_receiveIdx reaches
	/// them.
	/// </summary>
	private Dictionary<int, ReceivePacket> m_receiveList = new Dictionary<int, ReceivePacket>();

	/// <summary>
	/// Index of the next packet to apply; packets below it are rejected on arrival and purged when
	/// a later one is applied.
	/// </summary>
	private int m_receiveIdx = 0;

	/// <summary>
	/// Duration given to blocks this slot creates itself (moved blocks, combo-created blocks, skill
	/// blocks), and the value GetInitDuration returns.
	/// </summary>
	private const int InitDuration = 5;
	/// <summary>
	/// Base ball count for the AI shot when the tutorial schedule in GetInitBallCount does not
	/// apply.
	/// </summary>
	private const int InitBallCount = 5;

	/// <summary>
	/// Taken from the AI level row: extra balls added to every AI shot, and the percent passed to
	/// the pre-ball force selection.
	/// </summary>
	private int m_aiAddBallCount = 0;
	private int m_aiSelectBallPercent = 0;
	/// <summary>
	/// One AI skill entry per skill slot, in slot order; UpdateAI reads lineY from these to decide
	/// when to use each slot.
	/// </summary>
	private List<AISkillInfo> m_aiSkillList = new List<AISkillInfo>();

	private CSVBlockInfo m_csvBlockBoxSpecialOther = null;

	/// <summary>
	/// Casts the shared user ball component to the opponent type once and reuses it.
	/// </summary>
	public UserBallOther userBallOther {
		get {
			if (m_userBallOther == null) {
				m_userBallOther = (UserBallOther)m_goUserBall;
			}
			return m_userBallOther;
		}
	}
	/// <summary>
	/// First block info of the BoxOtherSpecial group, looked up on first access. It stays null, and
	/// is looked up again on each access, when the group is missing or empty. Every cell on this
	/// board is built from this block type (see ChangeBlock).
	/// </summary>
	public CSVBlockInfo csvBlockBoxSpecialOther {
		get {
			List<CSVBlockInfo> list;
			if (m_csvBlockBoxSpecialOther == null && CSVManager.Inst.blockGroup.TryGetValue(Const.BlockType.BoxOtherSpecial, out list)) {
				if (list.Count > 0) {
					m_csvBlockBoxSpecialOther = list[0];
				}
			}
			return m_csvBlockBoxSpecialOther;
		}
	}

	/// <summary>
	/// Set in Init when the slot is occupied and the stage is a PVP AI match; SetState(Play) then
	/// starts UpdateAI.
	/// </summary>
	private bool m_isAI = false;
	/// <summary>
	/// Checked together with IsGameOver in UpdateAI; reset at the start of each UpdateAI run.
	/// </summary>
	private bool m_isAILose = false;

	public GameObject m_parentBottomEffect;
	public GameObject parentBottomEffect {
		get {
			return m_parentBottomEffect;
		}
	}

	private GameSlotUIOther m_gameSlotUIOther = null;

	/// <summary>
	/// Casts the UI to the opponent type after base.Awake, then fills the shared layer lists and
	/// builds the arrow pool.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		m_gameSlotUIOther = (GameSlotUIOther)m_gameSlotUI;

		LoadLayer();
		LoadComboAttack();
	}

	/// <summary>
	/// Shared by all instances. The first LoadLayer call fills them, and each list holds one layer
	/// per opponent index 0 to 2.
	/// </summary>
	private static bool m_initLayer = false;
	private static List<int> BallOtherLayer = new List<int>();
	private static List<int> BlockOtherLayer = new List<int>();
	private static List<int> WallOtherLayer = new List<int>();
	/// <summary>
	/// The static flag makes the nine names resolve only once. The getters call this too, so a
	/// layer lookup works even if it happens before any Awake.
	/// </summary>
	private void LoadLayer()
	{
		if (m_initLayer == false) {
			BallOtherLayer.Add(LayerMask.NameToLayer("BallOther00"));
			BallOtherLayer.Add(LayerMask.NameToLayer("BallOther01"));
			BallOtherLayer.Add(LayerMask.NameToLayer("BallOther02"));
			BlockOtherLayer.Add(LayerMask.NameToLayer("BlockOther00"));
			BlockOtherLayer.Add(LayerMask.NameToLayer("BlockOther01"));
			BlockOtherLayer.Add(LayerMask.NameToLayer("BlockOther02"));
			WallOtherLayer.Add(LayerMask.NameToLayer("WallOther00"));
			WallOtherLayer.Add(LayerMask.NameToLayer("WallOther01"));
			WallOtherLayer.Add(LayerMask.NameToLayer("WallOther02"));
			m_initLayer = true;
		}
	}

	/// <summary>
	/// Creates a small fog creation effect on the screen effect parent once, then hides it until it
	/// is used.
	/// </summary>
	public override void LoadPoisonFogCreate()
	{
		base.LoadPoisonFogCreate();

		if (m_effectBoxPoisonFogCreate == null) {
			Const.Inst.LoadEffect(Const.EffectType.BoxPoisonFogCreateFogSmall, m_parentScreenEffect, m_effectDepthTop, out m_effectBoxPoisonFogCreate);
			m_effectBoxPoisonFogCreate.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Stores the opponent index and applies its wall layer to every wall object. This must run
	/// before any GetLayer call, because those calls index the layer lists with this value.
	/// </summary>
	public void InitOtherIdx(int idx)
	{
		m_gameSlotOtherIdx = idx;

		for (int i = 0; i < m_goWall.Length; i++) {
			m_goWall[i].layer = GetLayerWall();
		}
	}

	/// <summary>
	/// Returns this slot's entry from the shared ball layer list; for example, index 1 gives the
	/// layer named BallOther01. The block and wall getters below work the same way.
	/// </summary>
	public override int GetLayerBall()
	{
		LoadLayer();
		return BallOtherLayer[m_gameSlotOtherIdx];
	}
	public override int GetLayerBlock()
	{
		LoadLayer();
		return BlockOtherLayer[m_gameSlotOtherIdx];
	}
	public override int GetLayerWall()
	{
		LoadLayer();
		return WallOtherLayer[m_gameSlotOtherIdx];
	}

	/// <summary>
	/// Creates three arrow instances under the UI's combo effect parent. In each pass, the attack
	/// coroutines pick them by how many targets they have already armed.
	/// </summary>
	private void LoadComboAttack()
	{
		for(int i = 0; i < 3; i++) {
			GameObject clone = NGUITools.AddChild(m_gameSlotUI.parentComboBlockEffect, m_prefabComboBlockAttackArrow);
			m_comboBlockAttackArrow.Add(clone.GetComponent<ComboBlockAttackArrow>());
		}
	}

	/// <summary>
	/// Resets the packet queue and the attack flag, stops any running AI loop, decides AI mode and
	/// hides the arrows. The queue clock is zeroed here and is restarted only by SetState(Play).
	/// </summary>
	public override void Init()
	{
		base.Init();

		m_gameSlotUI.Init(false, Const.EffectType.AttackedBlockDiscountOther, Const.EffectType.AttackedBlockDiscountByCreatedBlockOther);

		m_receiveIdx = 0;
		m_receiveList.Clear();
		m_lastProcessTime = 0;
		m_isAttacking = false;

		// The string form matches the StartCoroutine("UpdateAI") call in SetState, which is what
		// lets it stop that loop.
		StopCoroutine("UpdateAI");
		if (m_state != State.Empty && GameStage.Inst.isPVPAI) {
			m_isAI = true;
		} else {
			m_isAI = false;
		}

		ResetComboAttack();
	}

	/// <summary>
	/// Also shows the user id and country on the opponent UI.
	/// </summary>
	public override void SetUserId(string userId, string countryCode)
	{
		base.SetUserId(userId, countryCode);
		m_gameSlotUIOther.InitUserInfo(userId, countryCode);
	}

	public override void InitUserBall(int charId, int initBallCount)
	{
		base.InitUserBall(charId, initBallCount);
		m_goUserBall.InitBallSpeed(0.195f);
	}

	/// <summary>
	/// Copies the AI level's extra ball count and selection percent. It then shuffles the chosen
	/// skill list in place and takes its first MAX_SLOT_COUNT entries, so which skills the AI gets
	/// can differ per call. Each slot gets a SkillData, but a null entry leaves its SkillData
	/// constructed without Init. The list must hold at least MAX_SLOT_COUNT entries.
	/// </summary>
	public SkillData[] InitAILevelInfo(CSVAILevelInfo csv, bool includeSkillInteractive)
	{
		m_aiAddBallCount = csv.addBall;
		m_aiSelectBallPercent = csv.selectBallPercent;
		m_aiSkillList.Clear();
		if (includeSkillInteractive) {
			BaseShuffle.ShuffleList(csv.skillList);
			for (int i = 0; i < GameSkillSlot.MAX_SLOT_COUNT; i++) {
				m_aiSkillList.Add(csv.skillList[i]);
			}
		} else {
			BaseShuffle.ShuffleList(csv.skillListNoInteractive);
			for (int i = 0; i < GameSkillSlot.MAX_SLOT_COUNT; i++) {
				m_aiSkillList.Add(csv.skillListNoInteractive[i]);
			}
		}
		
		SkillData[] skillData = new SkillData[GameSkillSlot.MAX_SLOT_COUNT];
		for (int i = 0; i < m_aiSkillList.Count; i++) {
			skillData[i] = new SkillData();
			if (m_aiSkillList[i] == null) {
				continue;
			}
			int skillKey = CSVSkillInfo.GetKey(m_aiSkillList[i].skillId);
			skillData[i].Init(skillKey, 0, m_aiSkillList[i].level);
		}

		bool[] isActive = new bool[3] { true, true, true };
		InitSkillInfo(skillData, isActive);

		return skillData;
	}
	
	/// <summary>
	/// Forwards to the UI and passes the opponent index, so the team icon matches this slot.
	/// </summary>
	public override void InitGameFrame(GameSlotType.SlotType slotType, bool isTeamMySelf)
	{
		m_gameSlotUIOther.InitGameFrame(slotType, isTeamMySelf);
		m_gameSlotUIOther.InitTeamIcon(slotType, isTeamMySelf, m_gameSlotOtherIdx);
	}

	/// <summary>
	/// Preloads one special block per grid cell, which is enough for ChangeBlock to fill the whole
	/// board, since every cell here uses that block type.
	/// </summary>
	public override void PreloadBlock()
	{
		base.PreloadBlock();

		m_blockList.PreloadBlock(csvBlockBoxSpecialOther, GameValue.BBTAN_BLOCK_COUNT_X * GameValue.BBTAN_BLOCK_COUNT_Y);
	}

	/// <summary>
	/// Drains at most one queued packet per frame while the slot is occupied.
	/// </summary>
	void Update()
	{
		if (m_state != State.Empty) {
			ProcessRecvGameDataPacket();
		}
	}

	/// <summary>
	/// Finds the highest row index that holds an enabled box, scanning from the last row down, and
	/// shows warning tween i only when that row is 6 + i. For example, if row 7 is the highest row
	/// with an enabled box, tween 1 shows and tween 0 hides. With no boxes, warningLine stays 0 and
	/// no tween shows.
	/// </summary>
	protected override void LateUpdate()
	{
		base.LateUpdate();

		int warningLine = 0;
		for (int y = GameValue.BBTAN_BLOCK_COUNT_Y - 1; y >= 0; y--) {
			if (m_blockList.IsExistEnableBox(y)) {
				warningLine = y;
				break;
			}
		}
		for (int i = 0; i < m_gameSlotUIOther.tweenWarning.Length; i++) {
			m_gameSlotUIOther.tweenWarning[i].gameObject.SetActive(6 + i == warningLine);
		}
	}

	/// <summary>
	/// After base handling, shows the used skill on the opponent UI. Skills that attack or affect
	/// other players get their arrow one second later, and a reset skill clears the skill info.
	/// </summary>
	public override void UseSkillList()
	{
		base.UseSkillList();
		m_gameSlotUIOther.UseSkill(m_useSkillData);

		if(lastUseSkillData.csv.specialType == (int)Const.SKILL_SPECIALTYPE.ATTACK_OTHER) {
			StartCoroutine("CoShowSkillAttackArrow", lastUseSkillData);
		} else if (lastUseSkillData.csv.specialType == (int)Const.SKILL_SPECIALTYPE.ATTACK_OTHER_AREA) {
			StartCoroutine("CoShowSkillAttackArrow", lastUseSkillData);
		} else if (lastUseSkillData.csv.specialType == (int)Const.SKILL_SPECIALTYPE.PASSIVE_OTHER) {
			StartCoroutine("CoShowSkillPassiveArrow", lastUseSkillData);
		}

		if(lastUseSkillData != null && lastUseSkillData.csv.specialType == (int)Const.SKILL_SPECIALTYPE.RESET_SKILL) {
			ResetSkillInfo();
		}
	}

	/// <summary>
	/// Waits one second, then shows the arrow; UseSkillList starts it by name.
	/// </summary>
	private IEnumerator CoShowSkillAttackArrow(SkillData skillData)
	{
		yield return new WaitForSeconds(1.0f);

		ShowSkillAttackArrow(skillData);
	}

    private IEnumerator CoShowSkillPassiveArrow(SkillData skillData)
    {
		yield return new WaitForSeconds(1.0f);

        ShowSkillPassiveArrow(skillData);
    }

	private void ResetComboAttack()
	{
		for(int i = 0; i < m_comboBlockAttackArrow.Count; i++) {
			m_comboBlockAttackArrow[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Mirrors the state on the UI, and hides the cannon and the skill list for an empty slot.
	/// </summary>
	public override void SetState(State state, int rank)
	{
		base.SetState(state, rank);
		m_gameSlotUIOther.SetState(state, rank);

		m_goBallShotCannonUI.SetActive(state != State.Empty);
		m_goGameSkillList.gameObject.SetActive(state != State.Empty);
		
		switch (state) {
		case State.Empty:
			break;
		case State.Wait:
			break;
		case State.Ready:
			break;
		// Entering Play restarts the queue at index 0 and starts its clock, which arms the loading
		// and skip timers. An AI slot also launches its simulation loop here. Any re-entry into
		// Play, such as when a disconnect ends, repeats this reset.
		case State.Play:
			m_receiveIdx = 0;
			m_receiveList.Clear();
			m_lastProcessTime = RealTime.time;

			if (m_isAI) {
				StartCoroutine("UpdateAI");
			}
			break;
		// The ending states clear the combo display.
		case State.Win:
			SetCombo(0);
			break;
		case State.Lose:
			SetCombo(0);
			break;
		case State.Disconnect:
			SetCombo(0);
			break;
		default:
			Debug.LogError("[GameSlotOther] Invalid State : " + state );
			break;
		}
	}
	/// <summary>
	/// Applies one decoded event to this board, whether it came from the network queue or from
	/// UpdateAI. Grid positions outside the board and unknown block keys are logged and skipped per
	/// entry, so one bad entry does not drop the rest of the event.
	/// </summary>
	public void ProcessGameData(GameData gameData)
	{
		if(gameData == null) {
			Debug.LogError("[GameSlotOther] ProcessGameData GameData is null!");
			return;
		}

		switch(gameData.type) {
		// Cast but not applied to the board.
		case GameDataType.GameDataType_CharacterPos:
			{
				GameDataCharacterPos recvGameData = (GameDataCharacterPos)gameData;

			}
			break;
		// Clears skill info, moves the ball to its next position and shows the shot tween, which
		// ShotEnd hides again.
		case GameDataType.GameDataType_ShotStart:
			{
				GameDataShotStart recvGameData = (GameDataShotStart)gameData;

				ResetSkillInfo();
				SetUserBallNextPos();
				SetShowBallShot(true);
			}
			break;
		case GameDataType.GameDataType_ShotEnd:
			{
				GameDataShotEnd recvGameData = (GameDataShotEnd)gameData;

				SetShowBallShot(false);
			}
			break;
		// A map event is a full snapshot. Combo and skill info reset, the combo is set from the
		// event, every cell is released, and then each listed cell is rebuilt.
		case GameDataType.GameDataType_Map:
			{
				GameDataMap recvGameData = (GameDataMap)gameData;

				ResetCombo();
				ResetSkillInfo();

				SetCombo(recvGameData.combo);

				for (int y = 0; y < GameValue.BBTAN_BLOCK_COUNT_Y; y++) {
					for (int x = 0; x < GameValue.BBTAN_BLOCK_COUNT_X; x++) {
						m_blockList.list[y, x].Release();
					}
				}

				int mapDataCount = recvGameData.mapData.Count;
				for (int i = 0; i < mapDataCount; i++) {
					MapData mapData = recvGameData.mapData[i];
					int cx = mapData.x;
					int cy = mapData.y;
					int blockInfoKey = mapData.blockInfoKey;
					int initDuration = mapData.initDuration;
					int duration = mapData.duration;

					if (!IsInBlockList(cx, cy)) {
						Debug.LogError(string.Format("[GameSlotOther] ProcessGameData Map Invalid Pos : {0}, {1}", cx, cy));
						continue;
					}

					CSVBlockInfo csvBlockInfo = null;
					if (!CSVManager.Inst.blockInfo.TryGetValue(blockInfoKey, out csvBlockInfo)) {
						Debug.LogError("[GameSlotOther] ProcessGameData Map Invalid BlockInfoKey : " + blockInfoKey);
						continue;
					}
					ChangeBlock(cx, cy, csvBlockInfo, initDuration, duration, false);
				}
			}
			break;
		// Adds blocks without clearing the board; each entry is otherwise placed as in the map
		// case.
		case GameDataType.GameDataType_BlockCreate:
			{
				GameDataBlockCreate recvGameData = (GameDataBlockCreate)gameData;

				int mapDataCount = recvGameData.mapData.Count;
				for (int i = 0; i < mapDataCount; i++) {
					MapData mapData = recvGameData.mapData[i];
					int cx = mapData.x;
					int cy = mapData.y;
					int blockInfoKey = mapData.blockInfoKey;
					int initDuration = mapData.initDuration;
					int duration = mapData.duration;

					if (!IsInBlockList(cx, cy)) {
						Debug.LogError(string.Format("[GameSlotOther] ProcessGameData BlockCreate Invalid Pos : {0}, {1}", cx, cy));
						continue;
					}

					CSVBlockInfo csvBlockInfo = null;
					if (!CSVManager.Inst.blockInfo.TryGetValue(blockInfoKey, out csvBlockInfo)) {
						Debug.LogError("[GameSlotOther] ProcessGameData Map Invalid BlockInfoKey : " + blockInfoKey);
						continue;
					}
					ChangeBlock(cx, cy, csvBlockInfo, initDuration, duration, false);
				}
			}
			break;
		// Releases each listed cell unless it is already blank.
		case GameDataType.GameDataType_BlockDestroy:
			{
				GameDataBlockDestroy recvGameData = (GameDataBlockDestroy)gameData;

				SetCombo(recvGameData.combo);

				int posCount = recvGameData.pos.Count;
				for(int i = 0; i < posCount; i++) {
					Vector2 pos = recvGameData.pos[i];
					int x = (int)pos.x;
					int y = (int)pos.y;
					if (!IsInBlockList(x, y)) {
						Debug.LogError(string.Format("[GameSlotOther] ProcessGameData BlockDestroy Invalid Pos : {0}, {1}", x, y));
						continue;
					}
					if (!Const.Inst.IsBlockBlank(m_blockList.list[y, x].blockType)) {
						m_blockList.list[y, x].Release();
					}
				}
			}
			break;
		// Only box cells take the DurationZero status; other block types at these positions are
		// left unchanged.
		case GameDataType.GameDataType_BlockDurationZero:
			{
				GameDataBlockDurationZero recvGameData = (GameDataBlockDurationZero)gameData;

				SetCombo(recvGameData.combo);

				int posCount = recvGameData.pos.Count;
				for(int i = 0; i < posCount; i++) {
					Vector2 pos = recvGameData.pos[i];
					int x = (int)pos.x;
					int y = (int)pos.y;
					if (!IsInBlockList(x, y)) {
						Debug.LogError(string.Format("[GameSlotOther] ProcessGameData BlockDurationZero Invalid Pos : {0}, {1}", x, y));
						continue;
					}
					if (Const.Inst.IsBlockBox(m_blockList.list[y, x].blockType)) {
						BlockBox block = (BlockBox)m_blockList.list[y, x].block;
						block.SetStatus(BlockBox.Status.DurationZero);
					}
				}
			}
			break;
		// Runs as a coroutine that pauses the queue through m_isAttacking until its arrows finish.
		case GameDataType.GameDataType_ComboAttack:
			{
				GameDataComboAttack recvGameData = (GameDataComboAttack)gameData;

				int sendIdx = recvGameData.sendIdx;

				int combo = recvGameData.combo;
				int attackAllCount = recvGameData.attackAllCount;
				int attackedCount = recvGameData.attackedCount;
				List<bool> isMirror = recvGameData.isMirror;

				StartCoroutine(AttackByComboBlock(sendIdx, combo, attackedCount, attackAllCount, isMirror));
			}
			break;
		// Reduces this slot's pending attacked blocks by the event's discount.
		case GameDataType.GameDataType_AttackDiscountByCreateBlock:
			{
				GameDataAttackDiscountByCreateBlock recvGameData = (GameDataAttackDiscountByCreateBlock)gameData;

				int sendIdx = recvGameData.sendIdx;
				int discount = recvGameData.discount;

				DiscountAttacked(m_slotIdx, sendIdx, discount, true, false);
			}
			break;
		// Looks up the skill in the given slot. A reset skill is not replayed here; any other
		// skill goes through the use list and UseSkillList.
		case GameDataType.GameDataType_UseSkill:
			{
				GameDataUseSkill recvGameData = (GameDataUseSkill)gameData;

				int skillIndex = recvGameData.skillIndex;

				SkillData skillData = m_goGameSkillList.GetSkillData(skillIndex);
				if (skillData.csv.specialType == (int)Const.SKILL_SPECIALTYPE.RESET_SKILL) {
					break;
				}
				AddUseSkillList(skillIndex, skillData);
				UseSkillList();
			}
			break;
		// Ignored if this slot already won; otherwise it does the same as ReceiveLosePacket.
		case GameDataType.GameDataType_Lose:
			{
				GameDataLose recvGameData = (GameDataLose)gameData;

				int rank = recvGameData.rank;


				if(m_state != State.Win) {
					SetState(State.Lose, rank);
					GameStage.Inst.gameStrategy.SetGameLose(m_slotIdx);
				}
			}
			break;
		case GameDataType.GameDataType_InteractiveTurnCount:
			{
				GameDataInteractiveTurnCount recvGameData = (GameDataInteractiveTurnCount)gameData;

				int skillId = recvGameData.skillId;
				int itemCount = recvGameData.itemCount;

				UpdateInteractiveTurn(skillId, itemCount);
			}
			break;
		// Both ends are checked before the source cell's block is read.
		case GameDataType.GameDataType_BlockMove:
			{
				GameDataBlockMove recvGameData = (GameDataBlockMove)gameData;

				if (!IsInBlockList(recvGameData.fromX, recvGameData.fromY) || !IsInBlockList(recvGameData.toX, recvGameData.toY)) {
					Debug.LogError(string.Format("[GameSlotOther] ProcessGameData BlockMove Invalid Pos : {0}, {1} -> {2}, {3}", recvGameData.fromX, recvGameData.fromY, recvGameData.toX, recvGameData.toY));
					break;
				}

				Vector2 from = new Vector2(recvGameData.fromX, recvGameData.fromY);
				Vector2 to = new Vector2(recvGameData.toX, recvGameData.toY);
				Block block = m_blockList.list[recvGameData.fromY, recvGameData.fromX].block;
				MoveBlock(from, to, block);
			}
			break;
		default:
			Debug.LogError("[GameSlotOther] ProcessGameData Invalid GameDataType : " + gameData.type);
			break;
		}
	}
	/// <summary>
	/// True when (x, y) lies inside the grid. x is the column and y the row, matching the [y, x]
	/// indexing of the block list.
	/// </summary>
	private bool IsInBlockList(int x, int y)
	{
		return x >= 0 && x < GameValue.BBTAN_BLOCK_COUNT_X && y >= 0 && y < GameValue.BBTAN_BLOCK_COUNT_Y;
	}

	/// <summary>
	/// After the base move, rebuilds the block at the target from the special block's stored target
	/// info with duration InitDuration, and releases the source cell if it is not already blank.
	/// </summary>
	protected override void MoveBlock(Vector2 from, Vector2 to, Block block)
	{
		base.MoveBlock(from, to, block);

		int cx = (int)to.x;
		int cy = (int)to.y;

		BlockBoxSpecialOther blockBoxSpecialOther = (BlockBoxSpecialOther)block;
		if(blockBoxSpecialOther != null) {
			CSVBlockInfo csvBlockInfo = blockBoxSpecialOther.targetCSV;

			if (!Const.Inst.IsBlockBlank(m_blockList.list[(int)from.y, (int)from.x].blockType)) {
				m_blockList.list[(int)from.y, (int)from.x].Release();
			}
			ChangeBlock(cx, cy, csvBlockInfo, InitDuration, InitDuration, false);
		}
	}

	/// <summary>
	/// Subtracts the received item count from a turn skill icon's counter. When the counter lands
	/// exactly on zero, the icon plays its end effect and the grid is repositioned. For example, a
	/// counter of 3 with itemCount 3 reaches 0 and triggers; itemCount 2 leaves 1 and nothing else
	/// happens.
	/// </summary>
	private void UpdateInteractiveTurn(int skillId, int itemCount)
	{
		bool needReposition = false;

		SkillIcon skillIcon = GetSkillAttackIcon(skillId);
		if (skillIcon != null && skillIcon.isTurn) {
			skillIcon.UpdateParam(-itemCount);

			if (skillIcon.param == 0) {
				StartCoroutine("InteractiveTurnEffect", skillIcon);
				needReposition = true;
			}
		}

		if (needReposition) {
			StartCoroutine("InteractiveTurnGridReposition");
		}
	}

	/// <summary>
	/// Marks the icon on for the length of its background colour tween, then hides it.
	/// </summary>
	private IEnumerator InteractiveTurnEffect(SkillIcon skillIcon)
	{
		skillIcon.isOn = true;
		skillIcon.ShowSkillActiveEffect(false);
		yield return new WaitForSeconds(skillIcon.tweenBgColor.duration);

		skillIcon.gameObject.SetActive(false);
		skillIcon.isOn = false;
	}

	/// <summary>
	/// Polls each frame until no turn icon reports IsOn, then repositions the attack skill grid, so
	/// a hidden icon's place closes only after its effect ends.
	/// </summary>
	private IEnumerator InteractiveTurnGridReposition()
	{
		bool isPlaying = true;
		while (isPlaying) {
			isPlaying = false;
			for (int i = 0; i < m_attackSkillIcon.Count; i++) {
				if (m_attackSkillIcon[i].isTurn && m_attackSkillIcon[i].IsOn()) {
					isPlaying = true;
					break;
				}
			}

			yield return null;
		}

		m_gameSlotUI.gridSkillAttack.Reposition();
	}

	/// <summary>
	/// Applies the packet whose index equals m_receiveIdx, at most one per call, and advances the
	/// index. When that packet is missing, the loading indicator appears after 2 seconds without
	/// progress. After 3 seconds, the index jumps to the lowest pending Map, ComboAttack or
	/// AttackDiscountByCreateBlock packet. For example, waiting on 4 with 5 (ShotStart), 7 (Map)
	/// and 9 pending, the index becomes 7, and the next call applies 7 and purges 5.
	/// </summary>
	private void ProcessRecvGameDataPacket()
	{
		// A running clock with nothing pending means the stream has caught up, so the loading
		// indicator is hidden and no gap timing runs.
		if (m_lastProcessTime > 0 && m_receiveList.Count == 0) {
			m_gameSlotUIOther.SetLoading(false);
			return;
		}

		if (m_isAttacking) {
			return;
		}

		ReceivePacket packet;
		if (m_receiveList.TryGetValue(m_receiveIdx, out packet)) {
			// m_receiveIdx보다 작은 Packet Remove
			List<int> removeIdxList = new List<int>();
			foreach (KeyValuePair<int, ReceivePacket> pair in m_receiveList) {
				if (pair.Key < m_receiveIdx) {
					removeIdxList.Add(pair.Key);
				}
			}

			for (int i = 0; i < removeIdxList.Count; i++) {
				m_receiveList.Remove(removeIdxList[i]);
			}

			// The index advances before the event is applied, so an event that pauses the queue
			// still leaves the next index ready for when the queue resumes.
			m_receiveList.Remove(m_receiveIdx);
			m_receiveIdx++;

			// Restarts the gap timer that drives the loading indicator and the skip.
			m_lastProcessTime = RealTime.time;
			m_gameSlotUIOther.SetLoading(false);
			GameData gameData = GameData.DecodeGameData(packet);
			ProcessGameData(gameData);
		}
		else {
			if (m_lastProcessTime > 0 && RealTime.time - m_lastProcessTime > 2.0f) {
				m_gameSlotUIOther.SetLoading(true);

				// 특정 시간이 지날 경우 GameData를 Skip
				if (RealTime.time - m_lastProcessTime > 3.0f) {
					int skipIdx = -1;
					foreach (KeyValuePair<int, ReceivePacket> pair in m_receiveList) {
						packet = pair.Value;
						// Decode2 moves the read offset forward, so the offset is saved and
						// restored; this leaves the packet readable from its type when it is
						// applied later.
						int offset = packet.offset;
						GameDataType packetType = (GameDataType)packet.Decode2();
						packet.offset = offset;

						// The lowest such index: the list does not enumerate in index order.
						if ((packetType == GameDataType.GameDataType_Map || packetType == GameDataType.GameDataType_ComboAttack || packetType == GameDataType.GameDataType_AttackDiscountByCreateBlock) && (skipIdx == -1 || pair.Key < skipIdx)) {
							skipIdx = pair.Key;
						}
					}
					// With no qualifying packet, the index stays where it is, and the check
					// repeats on later frames for as long as the gap lasts.
					if (skipIdx != -1) {
						m_receiveIdx = skipIdx;
					}
				}
			}
		}
	}
	/// <summary>
	/// Reads the leading receive index with Decode2, which moves the offset past it, so the stored
	/// packet begins at its event type; this is the layout the skip check in
	/// ProcessRecvGameDataPacket reads. Indices below the current one are also dropped.
	/// </summary>
	public override void AddReceivePacket(ReceivePacket packet)
	{
		base.AddReceivePacket(packet);

		// 중복 처리는 하지 않는다.
		int receiveIdx = packet.Decode2();
		if (receiveIdx < m_receiveIdx || m_receiveList.ContainsKey(receiveIdx)) {
			Debug.LogError(string.Format("[Debug] Already ReceiveIdx {0}, {1}", receiveIdx, m_receiveIdx));
			return;
		}
		m_receiveList.Add(receiveIdx, packet);
	}
	/// <summary>
	/// Marks this slot lost with the given rank unless it already won, and reports the loss to the
	/// game strategy.
	/// </summary>
	public override void ReceiveLosePacket(int rank)
	{
		base.ReceiveLosePacket(rank);

		if (m_state != State.Win) {
			SetState(State.Lose, rank);
			GameStage.Inst.gameStrategy.SetGameLose(m_slotIdx);
		}
	}
	/// <summary>
	/// Only while playing, switches between Disconnect and Play with rank 0. Returning to Play goes
	/// through SetState, which resets the packet queue to index 0.
	/// </summary>
	public override void ReceiveDisconnectPacket(bool isDisconnect)
	{
		base.ReceiveDisconnectPacket(isDisconnect);

		if(isPlaying) {
			SetState(isDisconnect ? State.Disconnect : State.Play, 0);
		}
	}

	/// <summary>
	/// Also true while any pooled arrow is playing, which is what the attack coroutines wait on.
	/// </summary>
	public override bool IsShowingEffect()
	{
		if(base.IsShowingEffect()) {
			return true;
		}

		for(int i = 0; i < m_comboBlockAttackArrow.Count; i++) {
			if(m_comboBlockAttackArrow[i].isPlaying) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Holds the packet queue for the whole attack. It waits for running effects, then takes one of
	/// two paths. When both counts are positive, it first offsets this slot's pending attacked
	/// blocks; otherwise it sends the whole attack to the opponents. For example, attackAllCount 4
	/// with attackedCount 0 takes the direct path.
	/// </summary>
	private IEnumerator AttackByComboBlock(int sendIdx, int combo, int attackedCount, int attackAllCount, List<bool> isMirror)
	{
		m_isAttacking = true;

		while (IsShowingEffect()) {
			yield return null;
		}

		if (attackAllCount > 0 && attackedCount > 0) {
			yield return StartCoroutine(DestroyAttackedBlockAndAttack(sendIdx, attackedCount, attackAllCount, isMirror));
		} else {
			yield return StartCoroutine(AttackFromComboBlockToOther(sendIdx, attackAllCount, isMirror));
		}

		m_isAttacking = false;
	}
	
	/// <summary>
	/// Splits the attack using the discount from GameSlotType: x is removed from this slot's
	/// attacked blocks and y is subtracted from the outgoing attack. For example, attackAllCount 6
	/// with a y of 4 leaves leftCount 2 for the other team; with a y of 6 or more, nothing is sent.
	/// </summary>
	private IEnumerator DestroyAttackedBlockAndAttack(int sendIdx, int attackedCount, int attackAllCount, List<bool> isMirror)
	{
		Vector2 discount = GameSlotType.Inst.GetDiscountForDestroyAttackedBlock(attackedCount, attackAllCount);
		int attackedDiscount = (int)discount.x;
		int attackDiscount = (int)discount.y;
		int leftCount = attackAllCount - attackDiscount;

		Vector3 from = m_gameSlotUI.GetComboBlockEffectFromWorldPosToLocalPos(m_gameSlotUI.goComboUI.transform.position);
		Vector3 to = m_gameSlotUI.GetComboBlockEffectFromWorldPosToLocalPos(m_gameSlotUI.worldPosAttackedBlockListCenter);

		// The first arrow only shows the combo flying into this slot's attacked block list. It
		// carries a count of 0, and the discount is applied once the effects finish.
		int idx = 0;
		m_comboBlockAttackArrow[idx].gameObject.SetActive(true);
		m_comboBlockAttackArrow[idx].Init(this, this, from, to, 0.5f, sendIdx, 0, GameValue.GetComboGaugeStep(attackAllCount), false);
		idx++;
		yield return new WaitForSeconds(0.5f);

		while (IsShowingEffect()) {
			yield return null;
		}

		DiscountAttacked(m_slotIdx, sendIdx, attackedDiscount, false, false);
		
		if (leftCount > 0) {
			SoundManager.Inst.PlaySfx(Const.SoundType.OffenseArrowFly);

			from = m_gameSlotUI.GetComboBlockEffectFromWorldPosToLocalPos(m_gameSlotUI.worldPosAttackedBlockListCenter);
			idx = 0;
			// One arrow goes to each playing slot on another team, taking pooled arrows in order.
			// A mirrored target gets an arrow with count 0, and its leftCount comes back to this
			// slot in the next pass.
			for (int i = 0; i < GameStage.MaxSlotCount; i++) {
				GameSlot gameSlot = GameStage.Inst.gameSlots[i];
				if (gameSlot != null && m_teamIdx != gameSlot.teamIdx) {
					if (gameSlot.isPlaying) {
						to = m_gameSlotUI.GetComboBlockEffectFromWorldPosToLocalPos(gameSlot.goAttackedBlockListCenter.transform.position);
						m_comboBlockAttackArrow[idx].gameObject.SetActive(true);

						if (isMirror[gameSlot.slotIdx]) {
							m_comboBlockAttackArrow[idx].Init(this, gameSlot, from, to, 0.5f, sendIdx, 0, GameValue.GetComboGaugeStep(leftCount), false);
						} else {
							m_comboBlockAttackArrow[idx].Init(this, gameSlot, from, to, 0.5f, sendIdx, leftCount, GameValue.GetComboGaugeStep(leftCount), false);
						}
						idx++;
					}
				}
			}

			while (IsShowingEffect()) {
				yield return null;
			}

			// Second pass: each mirrored target shows its mirror effect and sends an arrow from
			// its attacked list back to this slot, with true as the last argument.
			idx = 0;
			for (int i = 0; i < GameStage.MaxSlotCount; i++) {
				GameSlot gameSlot = GameStage.Inst.gameSlots[i];
				if (gameSlot != null && m_teamIdx != gameSlot.teamIdx) {
					if (gameSlot.isPlaying && isMirror[gameSlot.slotIdx]) {
						gameSlot.ShowMirrorEffect();

						from = m_gameSlotUI.GetComboBlockEffectFromWorldPosToLocalPos(gameSlot.goAttackedBlockListCenter.transform.position);
						to = m_gameSlotUI.GetComboBlockEffectFromWorldPosToLocalPos(goAttackedBlockListCenter.transform.position);
						m_comboBlockAttackArrow[idx].gameObject.SetActive(true);
						m_comboBlockAttackArrow[idx].Init(this, this, from, to, 0.5f, sendIdx, leftCount, GameValue.GetComboGaugeStep(leftCount), true);
						idx++;
					}
				}
			}

			while (IsShowingEffect()) {
				yield return null;
			}
		}
	}
	/// <summary>
	/// Same two-pass arrow sequence as the second half of DestroyAttackedBlockAndAttack, but using
	/// the full attackCount with no offset against this slot's attacked blocks.
	/// </summary>
	private IEnumerator AttackFromComboBlockToOther(int sendIdx, int attackCount, List<bool> isMirror)
	{
		SoundManager.Inst.PlaySfx(Const.SoundType.OffenseArrowFly);

		Vector3 from = m_gameSlotUI.GetComboBlockEffectFromWorldPosToLocalPos(m_gameSlotUI.worldPosAttackedBlockListCenter);
		int idx = 0;
		for (int i = 0; i < GameStage.MaxSlotCount; i++) {
			GameSlot gameSlot = GameStage.Inst.gameSlots[i];
			if (gameSlot != null && m_teamIdx != gameSlot.teamIdx) {
				if (gameSlot.isPlaying) {
					Vector3 to = m_gameSlotUI.GetComboBlockEffectFromWorldPosToLocalPos(gameSlot.goAttackedBlockListCenter.transform.position);
					m_comboBlockAttackArrow[idx].gameObject.SetActive(true);

					if (isMirror[gameSlot.slotIdx]) {
						m_comboBlockAttackArrow[idx].Init(this, gameSlot, from, to, 0.5f, sendIdx, 0, GameValue.GetComboGaugeStep(attackCount), false);
					} else {
						m_comboBlockAttackArrow[idx].Init(this, gameSlot, from, to, 0.5f, sendIdx, attackCount, GameValue.GetComboGaugeStep(attackCount), false);
					}
					idx++;
				}
			}
		}

		while (IsShowingEffect()) {
			yield return null;
		}

		idx = 0;
		for (int i = 0; i < GameStage.MaxSlotCount; i++) {
			GameSlot gameSlot = GameStage.Inst.gameSlots[i];
			if (gameSlot != null && m_teamIdx != gameSlot.teamIdx) {
				if (gameSlot.isPlaying && isMirror[gameSlot.slotIdx]) {
					gameSlot.ShowMirrorEffect();

					from = m_gameSlotUI.GetComboBlockEffectFromWorldPosToLocalPos(gameSlot.goAttackedBlockListCenter.transform.position);
					Vector3 to = m_gameSlotUI.GetComboBlockEffectFromWorldPosToLocalPos(goAttackedBlockListCenter.transform.position);
					m_comboBlockAttackArrow[idx].gameObject.SetActive(true);
					m_comboBlockAttackArrow[idx].Init(this, this, from, to, 0.5f, sendIdx, attackCount, GameValue.GetComboGaugeStep(attackCount), true);
					idx++;
				}
			}
		}

		while (IsShowingEffect()) {
			yield return null;
		}
	}

	/// <summary>
	/// Simulates the opponent in an AI match by building the same GameData events a remote player
	/// would send and applying them with ProcessGameData. Each turn it adds new block lines, checks
	/// for game over, adds blocks from attacked combos, settles turn skills, may use one skill,
	/// aims and shoots, then sends a combo attack and cleans up. sendIdx counts events and is
	/// copied into the attack payloads. The loop ends on a loss or when isPlaying turns false.
	/// </summary>
	private IEnumerator UpdateAI()
	{
		m_isAILose = false;

		int sendIdx = 0;

		// Block lines come from a PVP map creator and are consumed through blockMapLineIdx;
		// AddBlockMap extends the list whenever the index reaches its end.
		BlockMapCreator blockMapCreator = new BlockMapCreatorPVP();
		blockMapCreator.Init(GameStage.Inst.slotType, -1);

		List<BlockInfo[]> blockMap = new List<BlockInfo[]>();
		int blockMapLineIdx = 0;
		blockMapCreator.AddBlockMap(blockMap);

		yield return null;

		// Waits for Play, then one more second before the first turn.
		while (m_state != State.Play) {
			yield return null;
		}

		yield return new WaitForSeconds(1.0f);
		while (isPlaying) {
			yield return null;
			int lineCount = blockMapCreator.GetBlockNextTurnLineCount(false);
			for (int i = 0; i < lineCount; i++) {
				GameDataBlockCreate gameData = new GameDataBlockCreate();
						
				if (blockMapLineIdx >= blockMap.Count) {
					blockMapCreator.AddBlockMap(blockMap);
				}
				BlockInfo[] line = blockMap[blockMapLineIdx];

				// Each non-blank cell of the line is placed at row 0. Countable boxes get
				// GetInitDuration, and other blocks get a duration of 1.
				for (int x = 0; x < GameValue.BBTAN_BLOCK_COUNT_X; x++) {
					if (Const.Inst.IsBlockBlank(line[x].blockType)) {
						continue;
					}

					int y = 0;
					MapData mapData = new MapData();
					mapData.x = x;
					mapData.y = y;
					mapData.blockInfoKey = line[x].csvBlockInfo.key;
					
					BlockInfo blockInfo = line[x];
					if(Const.Inst.IsEnableBoxCount(blockInfo.csvBlockInfo, blockInfo.block)) {
						int duration = GetInitDuration();

						mapData.duration = duration;
						mapData.initDuration = duration;
					} else {
						mapData.duration = 1;
						mapData.initDuration = 1;
					}
					gameData.mapData.Add(mapData);
				}

				sendIdx++;
				ProcessGameData(gameData);
				yield return new WaitForSeconds(1.0f);

				blockMapLineIdx++;
			}
			m_blockList.SetNextTurnChangePos(false);
			yield return new WaitForSeconds(1.0f);

			// Game over is checked after the new lines settle. If the slot is already at Win or
			// Lose, the loop just ends; otherwise the slot loses with a rank equal to the current
			// playing count.
			if (m_blockList.IsGameOver() || m_isAILose) {
				yield return new WaitForSeconds(0.5f);

				if (m_state == State.Lose || m_state == State.Win) {
					break;
				}
				int rank = GameStage.Inst.gameStrategy.GetPlayingCount();
				SetState(State.Lose, rank);
				GameStage.Inst.gameStrategy.SetGameLose(m_slotIdx);
				break;
			}

			// Blocks created by the combos this slot was attacked with. The discount event is sent
			// before the blocks themselves, and the game over check repeats after they land.
			int attackedDiscount = 0;
			List<GameEventBlockData> gameEventBlockDataList = GetCreateBlockByAttackedCombo(out attackedDiscount);
			if (attackedDiscount > 0) {
				GameDataAttackDiscountByCreateBlock gameData = new GameDataAttackDiscountByCreateBlock();
				gameData.sendIdx = sendIdx;
				gameData.discount = attackedDiscount;

				sendIdx++;
				ProcessGameData(gameData);
			}

			if (gameEventBlockDataList.Count > 0) {
				GameDataBlockCreate gameData = new GameDataBlockCreate();
				for (int i = 0; i < gameEventBlockDataList.Count; i++) {
					GameEventBlockData gameEventBlockData = gameEventBlockDataList[i];

					MapData mapData = new MapData();
					mapData.x = gameEventBlockData.x;
					mapData.y = gameEventBlockData.y;
					mapData.blockInfoKey = gameEventBlockData.csv.key;
					mapData.duration = InitDuration;
					mapData.initDuration = InitDuration;

					gameData.mapData.Add(mapData);
				}

				sendIdx++;
				ProcessGameData(gameData);

				yield return new WaitForSeconds(1.0f);

				if (m_blockList.IsGameOver() || m_isAILose) {
					yield return new WaitForSeconds(0.5f);

					if (m_state == State.Lose || m_state == State.Win) {
						break;
					}
					int rank = GameStage.Inst.gameStrategy.GetPlayingCount();
					SetState(State.Lose, rank);
					GameStage.Inst.gameStrategy.SetGameLose(m_slotIdx);
					break;
				}
			}

			// For each turn skill that is on, the AI sends its full remaining count, so
			// UpdateInteractiveTurn drives the counter to zero. The counts are kept in countList
			// because that call changes the icon's param. The wait covers the longest background
			// tween, and is at least 1 second.
			List<int> onSkillList = GetOnTurnSkillList();
			List<int> countList = new List<int>();
			if (onSkillList.Count > 0) {
				float duration = 1.0f;
				for (int i = 0; i < onSkillList.Count; i++) {
					GameDataInteractiveTurnCount gameData = new GameDataInteractiveTurnCount();

					int idx = onSkillList[i];

					int skillId = m_attackSkillIcon[idx].skillData.skillId;
					int count = (int)m_attackSkillIcon[idx].param;

					countList.Add(count);
					
					if (duration < m_attackSkillIcon[idx].tweenBgColor.duration) {
						duration = m_attackSkillIcon[idx].tweenBgColor.duration;
					}

					gameData.skillId = skillId;
					gameData.itemCount = count;

					sendIdx++;
					ProcessGameData(gameData);
				}

				yield return new WaitForSeconds(duration);

				// Applies the turn skills' board effects using the saved counts.
				for (int i = 0; i < onSkillList.Count; i++) {
					int idx = onSkillList[i];
					int skillId = m_attackSkillIcon[idx].skillData.skillId;
					int count = countList[i];

					if (skillId == 32) {
						GameDataBlockCreate gameData = new GameDataBlockCreate();
						int minX = 0;
						int maxX = 6;
						int minY = 1;
						int maxY = 7;
						int blockInfoKey = m_attackSkillIcon[idx].skillData.GetParam(1);

						List<Vector2> posList = m_blockList.GetBlockBlankPosList(minX, maxX, minY, maxY);
						BaseShuffle.ShuffleList(posList);
						// Skill 32 fills up to count random blank cells in columns 0 to 6, rows 1 to 7,
						// with block key blockInfoKey. It is capped by how many blanks exist.
						for (int j = 0; j < Mathf.Min(count, posList.Count); j++) {
							MapData mapData = new MapData();
							mapData.x = (int)posList[j].x;
							mapData.y = (int)posList[j].y;
							mapData.blockInfoKey = blockInfoKey;
							mapData.duration = InitDuration;
							mapData.initDuration = InitDuration;

							gameData.mapData.Add(mapData);
						}

						sendIdx++;
						ProcessGameData(gameData);
					} else if (skillId == 38) {
						GameDataBlockMove gameData = new GameDataBlockMove();

						int paramTo = m_attackSkillIcon[idx].skillData.GetParam(1);
						int paramDir = m_attackSkillIcon[idx].skillData.GetParam(2);
						int gap = m_attackSkillIcon[idx].skillData.GetParam(3);

						List<Vector2> fromList = GetGravityFromList(paramDir, gap, true);
						List<Vector2> toList = GetGravityToList(paramTo);
						if (fromList.Count < count) {
							count = fromList.Count;
						}
						if (toList.Count < count) {
							count = toList.Count;
						}

						List<BlockBox> skillBlockTarget = new List<BlockBox>();
						for (int j = 0; j < count; j++) {
							BlockBox block = (BlockBox)m_blockList.list[(int)fromList[j].y, (int)fromList[j].x].block;
							skillBlockTarget.Add(block);
							gameData.fromX = (int)fromList[j].x;
							gameData.fromY = (int)fromList[j].y;
							gameData.toX = (int)toList[j].x;
							gameData.toY = (int)toList[j].y;

							sendIdx++;
							ProcessGameData(gameData);
						}
					}
				}
			}

			// Skill choice: blockLine is the largest value GetBlockListTopBlankPos returns over
			// all columns. Among the unused slots, the one with the greatest lineY not above
			// blockLine wins; ties keep the earlier slot, and a lineY of 0 is never chosen. For
			// example, blockLine 5 with lineY values 3, 6 and 4 picks slot 0, skips slot 1, then
			// settles on slot 2.
			if (IsSkillLock() == false) {
				int useSkillIdx = -1;
				int blockLine = 0;
				for (int x = 0; x < GameValue.BBTAN_BLOCK_COUNT_X; x++) {
					int y = m_blockList.GetBlockListTopBlankPos(x);
					blockLine = Mathf.Max(blockLine, y);
				}
				int skillLine = 0;
				for (int i = 0; i < GameSkillSlot.MAX_SLOT_COUNT; i++) {
					if (m_goGameSkillList.IsUsedGameSkillSlot(i)) {
						continue;
					}

					if (blockLine >= m_aiSkillList[i].lineY && skillLine < m_aiSkillList[i].lineY) {
						skillLine = m_aiSkillList[i].lineY;
						useSkillIdx = i;
					}
				}

				if (useSkillIdx != -1) {
					GameDataUseSkill gameData = new GameDataUseSkill();
					gameData.skillIndex = useSkillIdx;

					sendIdx++;
					ProcessGameData(gameData);

					yield return new WaitForSeconds(1.0f);

					// After the use event, the AI applies the skill's board effect itself for the
					// types handled below. The first group of types is logged as not used by the
					// AI, and the next three need no board change here.
					SkillData skillData = m_goGameSkillList.GetSkillData(useSkillIdx);
					if (skillData != null && skillData.skillType != Const.SkillType.None) {
						switch (skillData.skillType) {
						case Const.SkillType.MultiShot:
						case Const.SkillType.DoubleBall:
						case Const.SkillType.GuardBlock:
						case Const.SkillType.Berserker:
						case Const.SkillType.ClaymoreBall:
						case Const.SkillType.CreateItemLineUD:
						case Const.SkillType.CreateItemLineLR:
						case Const.SkillType.JumpBall:
						case Const.SkillType.MineSoldier:
						case Const.SkillType.EnhancePower:
						case Const.SkillType.Electric:
						case Const.SkillType.IronBall:
						case Const.SkillType.TapBlock:
						case Const.SkillType.Aligner:
						case Const.SkillType.Mirror:
						case Const.SkillType.PlusBall:
						case Const.SkillType.ComboBomb:
						case Const.SkillType.ComboSideAttack:
						case Const.SkillType.CopySkill:
						case Const.SkillType.DemolitionMan:
						case Const.SkillType.Vortex:
						case Const.SkillType.Drill:
						case Const.SkillType.GrenadeLaunch:
						case Const.SkillType.Beyond:
                        case Const.SkillType.Angry:
                        case Const.SkillType.CreateItemPowerBooster:
						case Const.SkillType.Gravity:
						case Const.SkillType.Grinder:
							Debug.LogError(string.Format("[GameSlotOther] AI Not Use SkillType : {0}", skillData.skillType));
							break;
						case Const.SkillType.PoisonFog:
						case Const.SkillType.BlackOut:
						case Const.SkillType.SkillLock:
							break;
						case Const.SkillType.Shrink:
							int paramPercent = skillData.GetParam(0);

							m_blockList.SetBlockDiscountPercentAll(paramPercent, false);
							break;
						// Hits the first count columns of a shuffled column list in every row,
						// from the last row to row 0, pausing 0.1 seconds per row.
						case Const.SkillType.DestroyLineUD:
							{
								List<int> posXList = new List<int>();
								for (int x = 0; x < GameValue.BBTAN_BLOCK_COUNT_X; x++) {
									posXList.Add(x);
								}
								BaseShuffle.ShuffleList(posXList);

								int percent = skillData.GetParam(0);
								int count = skillData.GetParam(1);
								for(int y = GameValue.BBTAN_BLOCK_COUNT_Y - 1; y >= 0; y--) {
									for (int i = 0; i < count; i++) {
										int posX = posXList[i];
										m_blockList.SetBlockDiscountPercent(posX, y, percent, false);
									}
									yield return new WaitForSeconds(0.1f);
								}
							}
							break;
						// Each step releases row 1, counting a point event for each countable box.
						// It then shifts rows so each row takes the entry of the next higher
						// index, raising each moved block's local y by one block height. The last
						// row is reset.
						case Const.SkillType.TimeTraveller:
							{
								int moveCount = skillData.GetParam(0);

								for (int i = 0; i < moveCount; i++) {
									for (int x = 0; x < GameValue.BBTAN_BLOCK_COUNT_X; x++) {
										BlockInfo bi = m_blockList.list[1, x];
										if (Const.Inst.IsEnableBoxCount(bi.csvBlockInfo, bi.block)) {
											AddGamePointEvent(GameStage.GamePointEvent.BoxDestroy);
										}
										m_blockList.list[1, x].Release();
									}

									for (int y = 0; y < GameValue.BBTAN_BLOCK_COUNT_Y; y++) {
										for (int x = 0; x < GameValue.BBTAN_BLOCK_COUNT_X; x++) {
											if (y == GameValue.BBTAN_BLOCK_COUNT_Y - 1) {
												m_blockList.list[y, x].Reset();
											} else {
												m_blockList.list[y, x] = m_blockList.list[y + 1, x];
												if (m_blockList.list[y, x].block != null) {
													m_blockList.list[y, x].block.SetPosInBlockList(x, y);
													Vector3 pos = m_blockList.list[y, x].block.transform.localPosition;
													pos.y += GameValue.BBTAN_BLOCK_HEIGHT;
													m_blockList.list[y, x].block.transform.localPosition = pos;
												}
											}
										}
									}
								}
							}
							break;
						// Hits a share of the enabled boxes at 100 percent in random order, with
						// the count rounded up. For example, 7 boxes at 30 percent gives
						// CeilToInt(2.1) = 3 boxes, each followed by a pause of 0.05 to 0.15
						// seconds.
						case Const.SkillType.RPG:
							{
								int targetBlockPercent = skillData.GetParam(0);
								int targetPercent = 100;

								List<BlockInfo> blockInfoList = m_blockList.GetBlockBoxEnableList(0, GameValue.BBTAN_BLOCK_COUNT_X - 1, 0, GameValue.BBTAN_BLOCK_COUNT_Y - 1);
								int targetCount = Mathf.CeilToInt(blockInfoList.Count * targetBlockPercent / 100.0f);
								BaseShuffle.ShuffleList(blockInfoList);
								for(int i = 0; i < targetCount; i++) {
									int x = (int)blockInfoList[i].block.posInBlockList.x;
									int y = (int)blockInfoList[i].block.posInBlockList.y;
									m_blockList.SetBlockDiscountPercent(x, y, targetPercent, true);

									yield return new WaitForSeconds(UnityEngine.Random.Range(0.05f, 0.15f));
								}
							}
							break;
						// Clears rows from 7 downward, one row per line count. In each row, column
						// 3 is hit first, then columns 2 and 4, then 1 and 5, then 0 and 6.
						case Const.SkillType.DestroyLineLR:
							{
								int percent = skillData.GetParam(0);
								int destroyLineCount = skillData.GetParam(1);

								for (int i = 0; i < destroyLineCount; i++) {
									int y = 7 - i;

									int centerX = 3;
									m_blockList.SetBlockDiscountPercent(centerX, y, percent, true);
									yield return new WaitForSeconds(0.2f);

									for (int offset = 0; offset < 3; offset++) {
										int leftX = centerX - (offset + 1);
										int rightX = centerX + (offset + 1);
										m_blockList.SetBlockDiscountPercent(leftX, y, percent, true);
										m_blockList.SetBlockDiscountPercent(rightX, y, percent, true);
										yield return new WaitForSeconds(0.1f);
									}

									yield return new WaitForSeconds(0.2f);
								}
							}
							break;
						// Hits every row of a band of sizeX columns around a random column,
						// clamped into the grid. For example, with 7 columns, sizeX 3 and a random
						// column 6: 6 - 1 = 5, then min(5, 4) = 4, so columns 4 to 6 are hit.
						case Const.SkillType.UFO:
							{
								int percent = skillData.GetParam(0);
								int sizeX = skillData.GetParam(1);

								float centerXRandom = UnityEngine.Random.Range(0, GameValue.BBTAN_BLOCK_COUNT_X);
								int startX = Mathf.Max((int)centerXRandom - sizeX / 2, 0);
								startX = Mathf.Min(startX, GameValue.BBTAN_BLOCK_COUNT_X - sizeX);

								for (int i = 0; i < sizeX; i++) {
									int x = startX + i;
									for (int y = 0; y < GameValue.BBTAN_BLOCK_COUNT_Y; y++) {
										m_blockList.SetBlockDiscountPercent(x, y, percent, true);
									}
								}
							}
							break;
						// Hits a diagonal band: the cell (x, startY + y + x) for each band offset
						// y, skipping rows off the grid. For example, sizeY 3 gives startY 0, so
						// column 2 takes rows 2, 3 and 4.
						case Const.SkillType.Blade:
							{
								int percent = skillData.GetParam(0);
								int sizeY = skillData.GetParam(1);

								int startY = 1 - sizeY / 2;

								for (int y = 0; y < sizeY; y++) {
									for (int x = 0; x < GameValue.BBTAN_BLOCK_COUNT_X; x++) {
										int posY = startY + y + x;
										if (posY < 0 || posY >= GameValue.BBTAN_BLOCK_COUNT_Y) {
											continue;
										}
										m_blockList.SetBlockDiscountPercent(x, posY, percent, false);
									}
								}
							}
							break;
						// Each column takes at most attackCount hits on enabled boxes, scanning
						// rows from the last down, and the final allowed hit uses lastPercent. For
						// example, attackCount 2 with lastPercent 50 gives the first box met in a
						// column 100 percent and the second 50.
						case Const.SkillType.Wave:
							{
								int attackCount = skillData.GetParam(0);
								int lastPercent = skillData.GetParam(1);

								int[] count = new int[GameValue.BBTAN_BLOCK_COUNT_X];
								for (int y = GameValue.BBTAN_BLOCK_COUNT_Y - 1; y >= 0; y--) {
									for (int x = 0; x < GameValue.BBTAN_BLOCK_COUNT_X; x++) {
										if (count[x] >= attackCount) {
											continue;
										}
										List<BlockInfo> list = m_blockList.GetBlockBoxEnableList(x, x, y, y);
										if (list.Count > 0) {
											int percent = 100;
											if(count[x] == attackCount - 1) {
												percent = lastPercent;
											}
											m_blockList.SetBlockDiscountPercent(x, y, percent, false);
											count[x]++;
										}
									}
									yield return new WaitForSeconds(0.1f);
								}
							}
							break;
						default:
							Debug.LogError(string.Format("[GameSlotOther] Invalid SkillType : {0}", skillData.skillType));
							break;
						}
					}
					ResetSkillInfo();
				}
			}
		
			// Aim phase: after a random pause, the ball UI is set to 15 and the preview fan is
			// built, taking 0.1 seconds per direction.
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.0f, 1.0f));

			int ballCount = 15;
			InitBallUI(csvBallInfo.key, ballCount, ballCount + m_aiAddBallCount);
			SetUserBallNextPos();

			List<Vector2> shotForce = new List<Vector2>();
			float angleMin = CSVManager.Inst.GetSystemValue(CSVSystemValue.Key.DragAngleMin) + UnityEngine.Random.Range(0.0f, 5.0f);

			List<Vector2> force = new List<Vector2>();
			bool right = UnityEngine.Random.Range(0, 2) == 1;
			for (int i = 0; i < ballCount; i++) {
				// Fans 15 aim directions from angleMin up toward 90 degrees, e.g. with angleMin 10, i = 0
				// gives 10 and i = 14 gives about 84.7 degrees. right mirrors them to 180 minus
				// the angle. These only feed the preview, and the shot uses the force picked after
				// it.
				float angle = angleMin + (90.0f - angleMin) / 15.0f * i;
				if (right) {
					angle = 180 - angle;
				}
				force.Add(new Vector2(Mathf.Cos((2.0f * Mathf.PI * angle) / 360.0f), Mathf.Sin((2.0f * Mathf.PI * angle) / 360.0f)));
				yield return new WaitForSeconds(0.1f);
			}
			userBallOther.SetForce(force, 1.0f);

			// Runs the preview to completion, forcing a reset after 5 seconds, then picks the shot
			// direction from the preview results using the level's selection percent.
			yield return userBallOther.StartCoroutine("SetShowPreBall", 10);

			float startTime = RealTime.time;
			while (userBallOther.IsPlayingShowPreBall()) {
				// 프리볼 강제 초기화
				if (RealTime.time - startTime > 5.0f) {
					userBallOther.ResetPreBall();
				}

				yield return null;
			}

			Vector2 ballCollisionMaxForce = userBallOther.GetForceByShowPreBallCollisionMax(15, m_aiSelectBallPercent);
			shotForce.Add(ballCollisionMaxForce);

			userBallOther.SetForce(shotForce, 1.0f);

			// The real shot uses GetInitBallCount plus the level's extra balls, not the 15 shown
			// in the UI.
			int initBallCount = GetInitBallCount();
			Debug.LogWarning(string.Format("[Debug] [AI] ShotBall:{0} (Init:{1}, Add:{2})", initBallCount + m_aiAddBallCount, initBallCount, m_aiAddBallCount));
			ShotBall(initBallCount + m_aiAddBallCount);
			{
				GameDataShotStart gameData = new GameDataShotStart();
				sendIdx++;
				ProcessGameData(gameData);

				yield return new WaitForSeconds(0.5f);
			}

			// Waits for the shot to finish, then for every ball to return, forcing a reset after
			// 15 seconds, before sending ShotEnd.
			while (userBallOther.shotBall == true) {
				yield return new WaitForSeconds(0.5f);
			}

			startTime = RealTime.time;
			while (userBallOther.GetEnableBallCount() > 0) {
				// 한쪽에서 볼 보관함에 들어가지 않을 경우 강제 버블 업데이트
				if (RealTime.time - startTime > 15.0f) {
					userBallOther.ResetBall();
				}

				yield return null;
			}

			{
				GameDataShotEnd gameData = new GameDataShotEnd();
				sendIdx++;
				ProcessGameData(gameData);
				yield return new WaitForSeconds(0.5f);
			}

			{
				// The attack size comes from this turn's combo. With pending attacked blocks, the
				// same discount split as in DestroyAttackedBlockAndAttack is filled into the
				// event; otherwise the whole count goes out. Mirror flags are gathered for every
				// slot index, because the attack coroutines read them by slotIdx.
				int attackCount = GameStage.Inst.GetAttackedBlockCountByCombo(m_comboCount);
				if (attackCount > 0) {
					if (currAttackedCount > 0) {
						int attackedCount = currAttackedCount;
						Vector2 discount = GameSlotType.Inst.GetDiscountForDestroyAttackedBlock(attackedCount, attackCount);
						int comboAttackedDiscount = (int)discount.x;
						int attackDiscount = (int)discount.y;
						int leftCount = attackCount - attackDiscount;

						GameDataComboAttack gameData = new GameDataComboAttack();
						gameData.sendIdx = sendIdx;
						gameData.combo = m_comboCount;
						gameData.attackAllCount = attackCount;
						gameData.attackedCount = attackedCount;
						gameData.discountAttackedCount = comboAttackedDiscount;
						gameData.attackCount = leftCount;
						List<bool> isMirror = new List<bool>();
						for (int i = 0; i < GameStage.MaxSlotCount; i++) {
							isMirror.Add(GameStage.Inst.gameSlots[i].isMirror);
						}
						gameData.isMirror = isMirror;

						sendIdx++;
						ProcessGameData(gameData);

						yield return new WaitForSeconds(1.0f);
					} else {
						GameDataComboAttack gameData = new GameDataComboAttack();
						gameData.sendIdx = sendIdx;
						gameData.combo = m_comboCount;
						gameData.attackAllCount = attackCount;
						gameData.attackedCount = 0;
						gameData.discountAttackedCount = 0;
						gameData.attackCount = attackCount;
						List<bool> isMirror = new List<bool>();
						for (int i = 0; i < GameStage.MaxSlotCount; i++) {
							isMirror.Add(GameStage.Inst.gameSlots[i].isMirror);
						}
						gameData.isMirror = isMirror;

						sendIdx++;
						ProcessGameData(gameData);

						yield return new WaitForSeconds(1.0f);
					}
				}
			}
			// Turn cleanup: the combo resets, AI blocks are cleaned up and the turn count updates,
			// then a one-second pause comes before the next turn.
			ResetCombo();

			m_blockList.DestroyUsedBlockAI();
			m_blockList.ReleaseBlockByPosYAI();
			UpdateTurnCount();
			yield return new WaitForSeconds(1.0f);
		}
	}

	/// <summary>
	/// Network slots get their combo from packets. For the AI, each destroyed box adds one, and
	/// UpdateAI turns that combo into its attack at the end of the turn.
	/// </summary>
	public override void DestroyBox(BlockBox block)
	{
		base.DestroyBox(block);

		// Destroy Box 하는 순간에 Attacked Block Count를 붙여서 AttackedBlock을 표시할 수 있다
		if(m_isAI) {
			SetCombo(m_comboCount + 1);
		}
	}

	/// <summary>
	/// Uses InitBallCount unless the tutorial skill game is active after the tutorial steps; in
	/// that case a time schedule from system values applies. The keys come in pairs starting at
	/// TutorialGame01_AIBall_Time00: the time for group i at offset 2i and its ball count at 2i +
	/// 1. The last group whose time has passed wins. For example, groups (0 s, 3) and (60 s, 8)
	/// give 3 at 45 seconds and 8 at 70.
	/// </summary>
	public override int GetInitBallCount()
	{
		int initBallCount = InitBallCount;

		if (UserData.Inst.dynamic.tutorialStep == Const.TutorialStep.None && UserData.Inst.userStuff.tutorialGameSkill) {
			float diffTime = Time.time - UserData.Inst.userStuff.tutorialGameSkillTime;

			int groupCount = (int)CSVManager.Inst.GetSystemValue(CSVSystemValue.Key.TutorialGame01_AIBall_GroupCount);
			for (int i = 0; i < groupCount; i++) {
				var timeKey = CSVSystemValue.Key.TutorialGame01_AIBall_Time00 + i * 2;
				var ballKey = CSVSystemValue.Key.TutorialGame01_AIBall_Time00 + 1 + i * 2;
				float time = CSVManager.Inst.GetSystemValue(timeKey);
				int value = (int)CSVManager.Inst.GetSystemValue(ballKey);
				if (diffTime < time) {
					break;
				}
				initBallCount = value;
			}
		}

		return initBallCount;
	}

	/// <summary>
	/// Every block this slot creates itself gets the same fixed duration.
	/// </summary>
	public override int GetInitDuration()
	{
		return InitDuration;
	}
	/// <summary>
	/// Ignores the given block info when choosing the block type. Every cell is created as the
	/// special other block, which then takes the real info through InitBlockInfo. showCreateEffect
	/// is not used, and the create effect is always off.
	/// </summary>
	protected override void ChangeBlock(int x, int y, CSVBlockInfo csvBlockInfo, int initDuration, int duration, bool showCreateEffect)
	{
		Block block = m_blockList.ChangeBlock(x, y, csvBlockBoxSpecialOther, initDuration, duration, false);

		BlockBoxSpecialOther boxSpecialOther = (BlockBoxSpecialOther)block;
		if (boxSpecialOther != null) {
			boxSpecialOther.InitBlockInfo(csvBlockInfo);
		}
	}
	/// <summary>
	/// Shows the shot tween with its open animation, or hides it.
	/// </summary>
	private void SetShowBallShot(bool show)
	{
		if (show) {
			m_gameSlotUIOther.tweenBallShot.gameObject.SetActive(true);
			m_gameSlotUIOther.tweenBallShot.PlayTweenOpenAnim();
		} else {
			m_gameSlotUIOther.tweenBallShot.gameObject.SetActive(false);
		}
	}
	public override void SetShowLastLoseUI(bool show)
	{
		m_gameSlotUIOther.SetShowLastLoseUI(show);
	}
}
