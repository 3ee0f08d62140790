using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The match (or stage) screen: the local player's slot and the three opponent slots of the
/// prefab, the game mode and slot type, and the strategy that decides the match. StageManager
/// creates it hidden; the lobby (SetStageGame) or PagePVP (SetPVPGame) picks the mode, then
/// StageManager calls LoadStage while the object is still inactive and shows it.
/// </summary>
public class GameStage : MonoBehaviour
{
	/// <summary>
	/// Events that score stage points (GameSlot.AddGamePointEvent).
	/// </summary>
	public enum GamePointEvent
	{
		BoxHit = 0,
		BoxDestroy,
	}

	/// <summary>
	/// Slots of a match: gameSlots is indexed by slot index 0..3 and always holds all four, empty
	/// seats included (GameSlotOther reads gameSlots[i].isMirror for every i).
	/// </summary>
	public const int MaxSlotCount = 4;

	/// <summary>
	/// Time between showing the stage and starting play (Ready), then Ready to Play.
	/// </summary>
	public const float ReadyDelay = 1.0f;
	public const float PlayDelay = 1.0f;

	public GameSlotMySelf m_gameSlotMySelf;
	/// <summary>
	/// The three opponent boards of the prefab, by screen position (GameSlotOther.InitOtherIdx).
	/// </summary>
	public GameSlotOther[] m_gameSlotOther;

	private Const.GameMode m_gameMode = Const.GameMode.Stage;
	private GameSlotType.SlotType m_slotType = GameSlotType.SlotType.FFA1;
	private bool m_isPVPAI = false;
	private int m_stageNum = 0;
	private CSVAILevelInfo m_aiLevelInfo = null;
	private GameSlot[] m_gameSlots = new GameSlot[MaxSlotCount];
	private GameStrategy m_gameStrategy = null;
	private bool m_isLoaded = false;
	private bool m_isStarted = false;

	private float m_waitInputTime = 0;
	private float m_waitInputBallShotTime = 0;

	/// <summary>
	/// The game stage of the current scene, held by StageManager (it may be inactive).
	/// </summary>
	public static GameStage Inst
	{
		get { return StageManager.Inst.gameStage; }
	}

	public Const.GameMode gameMode
	{
		get { return m_gameMode; }
	}

	public GameSlotType.SlotType slotType
	{
		get { return m_slotType; }
	}

	/// <summary>
	/// Set by the training mode (true) and the stage info popup (false) before a game starts;
	/// opponent slots of a PVP game then are played by the computer.
	/// </summary>
	public bool isPVPAI
	{
		get { return m_isPVPAI; }
		set { m_isPVPAI = value; }
	}

	public int stageNum
	{
		get { return m_stageNum; }
	}

	public CSVAILevelInfo aiLevelInfo
	{
		get { return m_aiLevelInfo; }
	}

	public GameSlotMySelf gameSlotMySelf
	{
		get { return m_gameSlotMySelf; }
	}

	public GameSlot[] gameSlots
	{
		get { return m_gameSlots; }
	}

	public GameStrategy gameStrategy
	{
		get {
			if (m_gameStrategy == null) {
				m_gameStrategy = new GameStrategy(this);
			}
			return m_gameStrategy;
		}
	}

	public bool isLoaded
	{
		get { return m_isLoaded; }
	}

	/// <summary>
	/// Seconds since the player's last input (skill use, aim).
	/// </summary>
	public float waitInputTime
	{
		get { return Time.time - m_waitInputTime; }
	}

	/// <summary>
	/// Seconds since the player last shot or used a skill.
	/// </summary>
	public float waitInputBallShotTime
	{
		get { return Time.time - m_waitInputBallShotTime; }
	}

	/// <summary>
	/// A stage of the single-player mode: one board (FFA1), the stage's table.
	/// </summary>
	public void SetStageGame(int stageNum)
	{
		m_gameMode = Const.GameMode.Stage;
		m_slotType = GameSlotType.SlotType.FFA1;
		m_stageNum = stageNum;
		m_aiLevelInfo = null;
		gameStrategy.gameUserInfo.Clear(m_slotType, 0);
		SetMySelfUser();
	}

	/// <summary>
	/// A match of the slot type. The seats (gameStrategy.gameUserInfo) are filled by the caller;
	/// aiLevelInfo is the computer's level in a match against the computer, null otherwise.
	/// </summary>
	public void SetPVPGame(Const.GameMode gameMode, GameSlotType.SlotType slotType, CSVAILevelInfo aiLevelInfo)
	{
		m_gameMode = gameMode;
		m_slotType = slotType;
		m_stageNum = -1;
		m_aiLevelInfo = aiLevelInfo;
	}

	/// <summary>
	/// Seats the local player (member number as id) in its slot of gameStrategy.gameUserInfo.
	/// </summary>
	public void SetMySelfUser()
	{
		GameUserInfo userInfo = gameStrategy.gameUserInfo;
		userInfo.SetSlotUser(userInfo.mySlotIdx, UserData.Inst.account.memberNo.ToString(), "", UserData.Inst.eloNum, false);
	}

	void OnEnable()
	{
		// The stage is created active from the prefab and hidden at once; play starts only when a
		// loaded stage is shown.
		if (m_isLoaded && !m_isStarted) {
			m_isStarted = true;
			StartCoroutine("CoStartGame");
		}
	}

	/// <summary>
	/// Sets up every slot for the mode and slot type. Runs while the stage is still inactive (the
	/// slots have had their Awake when the stage was created); play starts when it is shown.
	/// </summary>
	public void LoadStage()
	{
		gameStrategy.Init();
		GameUserInfo userInfo = gameStrategy.gameUserInfo;
		int mySlotIdx = userInfo.mySlotIdx;
		int myTeamIdx = userInfo.mySelf.teamIdx;

		for (int i = 0; i < MaxSlotCount; i++) {
			m_gameSlots[i] = null;
		}
		m_gameSlots[mySlotIdx] = m_gameSlotMySelf;

		// The other slots in slot order fill the screen positions the slot type gives (FFA2's
		// single opponent takes the middle board, a Team4 teammate the third).
		int[] otherIdx = GameSlotType.Inst.GetGameOtherSlotIdx(m_slotType, myTeamIdx);
		int otherCount = 0;
		for (int slotIdx = 0; slotIdx < MaxSlotCount; slotIdx++) {
			if (slotIdx == mySlotIdx) {
				continue;
			}
			int uiIdx = otherIdx[otherCount];
			otherCount++;
			GameSlotOther other = m_gameSlotOther[uiIdx];
			m_gameSlots[slotIdx] = other;
			other.InitOtherIdx(uiIdx);
			LoadSlotOther(other, slotIdx, userInfo.GetSlotUser(slotIdx), userInfo.GetSlotUser(slotIdx).teamIdx == myTeamIdx);
		}

		LoadSlotMySelf(mySlotIdx, userInfo.mySelf);

		ResetWaitInputTime();
		ResetWaitInputBallShotTime();
		StopCoroutine("CoStartGame");
		m_isLoaded = true;
		m_isStarted = false;
		if (gameObject.activeInHierarchy) {
			m_isStarted = true;
			StartCoroutine("CoStartGame");
		}
	}

	private void LoadSlotMySelf(int slotIdx, GameUserInfo.SlotUser user)
	{
		m_gameSlotMySelf.InitSlot(slotIdx, user.teamIdx);
		m_gameSlotMySelf.SetState(GameSlot.State.Wait, 0);
		m_gameSlotMySelf.Init();
		m_gameSlotMySelf.SetUserId(user.userId, user.countryCode);
		m_gameSlotMySelf.InitGameFrame(m_slotType, true);
		m_gameSlotMySelf.PreloadBlock();

		// The player's hand is the skills of the user's slots; a stage locks the cards its mode
		// does not allow (pressing one shows why).
		SkillData[] skillData = new SkillData[GameSkillSlot.MAX_SLOT_COUNT];
		bool[] isEnabled = new bool[GameSkillSlot.MAX_SLOT_COUNT];
		for (int i = 0; i < skillData.Length; i++) {
			skillData[i] = UserData.Inst.GetSkillSlotSkillData(i);
			isEnabled[i] = !(m_gameMode == Const.GameMode.Stage && skillData[i] != null && skillData[i].csv.isLockedInStageMode);
		}
		m_gameSlotMySelf.m_goGameSkillList.Init(m_gameSlotMySelf, skillData, isEnabled);
	}

	private void LoadSlotOther(GameSlotOther other, int slotIdx, GameUserInfo.SlotUser user, bool isTeamMySelf)
	{
		// The state comes first: Init decides from it whether the computer plays this slot.
		other.InitSlot(slotIdx, user.teamIdx);
		other.SetState(user.isEmpty ? GameSlot.State.Empty : GameSlot.State.Wait, 0);
		other.Init();
		other.SetUserId(user.userId, user.countryCode);
		other.InitGameFrame(m_slotType, isTeamMySelf);
		if (user.isEmpty) {
			// The frame init reset the shutter: the empty seat shows its Empty shutter again.
			other.SetState(GameSlot.State.Empty, 0);
			return;
		}

		other.InitUserBall(GetAIBallKey(), other.GetInitBallCount());
		if (user.isAI && m_aiLevelInfo != null) {
			other.InitAILevelInfo(m_aiLevelInfo, true);
		}
		other.PreloadBlock();
	}

	/// <summary>
	/// The computer's ball: the first ball of the table.
	/// </summary>
	private int GetAIBallKey()
	{
		foreach (KeyValuePair<int, CSVBallInfo> pair in CSVManager.Inst.ballInfo) {
			return pair.Key;
		}
		return 0;
	}

	/// <summary>
	/// Ready, then Play for every seated slot. The computer's slots start their turns on Play.
	/// </summary>
	private IEnumerator CoStartGame()
	{
		yield return new WaitForSeconds(ReadyDelay);
		for (int i = 0; i < MaxSlotCount; i++) {
			if (m_gameSlots[i] != null && m_gameSlots[i].state != GameSlot.State.Empty) {
				m_gameSlots[i].SetState(GameSlot.State.Ready, 0);
			}
		}

		yield return new WaitForSeconds(PlayDelay);
		for (int i = 0; i < MaxSlotCount; i++) {
			if (m_gameSlots[i] != null && m_gameSlots[i].state == GameSlot.State.Ready) {
				m_gameSlots[i].SetState(GameSlot.State.Play, 0);
			}
		}
		ResetWaitInputTime();
		ResetWaitInputBallShotTime();
	}

	/// <summary>
	/// Stops the match flow when leaving (the stage is rebuilt for the next game).
	/// </summary>
	public void StopGame()
	{
		StopCoroutine("CoStartGame");
		m_isLoaded = false;
	}

	public void ResetWaitInputTime()
	{
		m_waitInputTime = Time.time;
	}

	public void ResetWaitInputBallShotTime()
	{
		m_waitInputBallShotTime = Time.time;
	}

	public int GetAttackedBlockCountByCombo(int combo)
	{
		return GameSlotType.Inst.GetAttackedBlockCountByCombo(m_slotType, combo);
	}

	/// <summary>
	/// An opponent's event from the game server, for the slot with that slot index.
	/// </summary>
	public void AddReceivePacket(int slotIdx, ReceivePacket packet)
	{
		if (slotIdx < 0 || slotIdx >= MaxSlotCount || m_gameSlots[slotIdx] == null) {
			Debug.LogError("[GameStage] AddReceivePacket Invalid SlotIdx : " + slotIdx);
			return;
		}
		m_gameSlots[slotIdx].AddReceivePacket(packet);
	}
}
