/*
 * Drives one player's slot display: the base class holds the widgets every slot shares (combo
 * counter, attacked-block list and its discount effects, and the close shutter), and two
 * subclasses specialise it for the local player and for opponents. Awake caches transforms, reads
 * a shared system value once and instantiates the shutter from its prefab, so it must run before
 * Init, which loads the discount effects and resets the attacked-block count. The local-player
 * class adds the game-over panel, the exit flow per game mode and the last-lose arrow animation.
 * The opponent class switches slot state, frame style and team icon by activating one entry of
 * GameObject arrays indexed by enum values, and shows used skills in turn through a coroutine. The
 * shutter's state is shared across these paths: rank display is set only when the shutter is not
 * already in Win or Lose.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



[System.Serializable]
public class GameSlotUI : MonoBehaviour
{
    /// <summary>
    /// Set by Init and only used to decide whether the discount effects also play a sound.
    /// </summary>
    bool m_isMySelf;
    [SerializeField] public GameObject m_effectDepthUI;
    [SerializeField] public GameCombo m_goComboUI;
    [SerializeField] public GameObject m_parentComboBlockEffect;
    /// <summary>
    /// Cached in Awake; GetComboBlockEffectFromWorldPosToLocalPos converts through it, so that
    /// method is only usable after Awake.
    /// </summary>
    Transform m_transParentComboBlockEffect;

    [SerializeField] public GameObject m_goAttackedBlockListCenter;
    /// <summary>
    /// Cached in Awake; worldPosAttackedBlockListCenter reads the live world position from it each
    /// time.
    /// </summary>
    Transform m_transAttackedBlockListCenter;
    [SerializeField] public AttackedBlockList m_goAttackedBlockList;

    /// <summary>
    /// Loaded in Init only when the effect type passed is not Empty; otherwise it stays null and
    /// ShowAttackedDiscount(false) dereferences it, so callers may only request a discount whose
    /// effect was loaded.
    /// </summary>
    EffectParticle m_effectAttackedDiscount;
    EffectParticle m_effectAttackedDiscountByCreateBlock;
    /// <summary>
    /// Replayed from its start when a single count update adds 7 or more attacked blocks.
    /// </summary>
    [SerializeField] public TweenPosition m_goEffectAttackedByOther;

    [SerializeField] public GameObject m_parentSkillAttack;
    [SerializeField] public UIGrid m_goGridSkillAttack;
    [SerializeField] public GameObject m_parentSkillPassiveCard;
    [SerializeField] public UIGrid m_goGridSkillPassiveCard;

    [SerializeField] public GameObject m_goFrameOpen;

    [SerializeField] public GameObject m_parentGameCloseShutter;
    [SerializeField] public GameObject m_prefabGameCloseShuter;
    /// <summary>
    /// Created once in Awake from the prefab; every shutter query and state change in these classes
    /// goes through this instance.
    /// </summary>
    protected GameCloseShutter m_gameCloseShutter;

    public GameObject effectDepthUI { get { return m_effectDepthUI; } }
    /// <summary>
    /// Static, so it is shared by every slot; -1 means not yet read, so only the first Awake loads
    /// it from the system value table and later slots reuse it.
    /// </summary>
    static int PvpComboEnableCount = -1;
    public GameCombo goComboUI { get { return m_goComboUI; } }
    public GameObject parentComboBlockEffect { get { return m_parentComboBlockEffect; } }
    Transform transParentComboBlockEffect { get { return m_transParentComboBlockEffect; } }

    public GameObject goAttackedBlockListCenter { get { return m_goAttackedBlockListCenter; } }
    public Vector3 worldPosAttackedBlockListCenter { get { return m_transAttackedBlockListCenter.position; } }
    public AttackedBlockList goAttackedBlockList { get { return m_goAttackedBlockList; } }

    public GameObject parentSkillAttack { get { return m_parentSkillAttack; } }
    public UIGrid gridSkillAttack { get { return m_goGridSkillAttack; } }
    public GameObject parentSkillPassiveCard { get { return m_parentSkillPassiveCard; } }
    public UIGrid gridSkillPassiveCard { get { return m_goGridSkillPassiveCard; } }


    /// <summary>
    /// Runs before Init: the cached transforms, the static value and the shutter it sets up are
    /// needed by the rest of the class.
    /// </summary>
    protected virtual void Awake()
    {
        m_transParentComboBlockEffect = m_parentComboBlockEffect.transform;
        m_transAttackedBlockListCenter = m_goAttackedBlockListCenter.transform;
        if (PvpComboEnableCount == -1)
            PvpComboEnableCount = (int)CSVManager.Inst.GetSystemValue(CSVSystemValue.Key.PvpComboEnableCount);

        if (m_gameCloseShutter == null)
        {
            // NGUITools.AddChild instantiates the prefab as a child of the shutter parent, so the
            // shutter inherits that parent's placement.
            GameObject go = NGUITools.AddChild(m_parentGameCloseShutter, m_prefabGameCloseShuter);
            m_gameCloseShutter = go.GetComponent<GameCloseShutter>();
        }
    }


    /// <summary>
    /// Loads both discount effects under the attacked-block centre, hides them until
    /// ShowAttackedDiscount, and clears the attacked-block list; subclasses call this first and
    /// then reset their own widgets.
    /// </summary>
    public virtual void Init(bool isMySelf, Const.EffectType attackedDiscount, Const.EffectType attackedDiscountByCreateBlock)
    {
        m_isMySelf = isMySelf;

        if (attackedDiscount != Const.EffectType.Empty)
            Const.Inst.LoadEffect(attackedDiscount, goAttackedBlockListCenter, effectDepthUI, out m_effectAttackedDiscount);
        if (m_effectAttackedDiscount != null)
            m_effectAttackedDiscount.gameObject.SetActive(false);

        if (attackedDiscountByCreateBlock != Const.EffectType.Empty)
            Const.Inst.LoadEffect(attackedDiscountByCreateBlock, goAttackedBlockListCenter, effectDepthUI, out m_effectAttackedDiscountByCreateBlock);
        if (m_effectAttackedDiscountByCreateBlock != null)
            m_effectAttackedDiscountByCreateBlock.gameObject.SetActive(false);

        // Resetting to zero cannot trigger the create effect, because a previous count is not
        // below zero, so Init plays no sound here.
        SetAttackedBlockCount(0);
    }

    /// <summary>
    /// byCreated chooses between the two loaded effects; each is activated then restarted, and only
    /// the local player's slot also plays the matching sound.
    /// </summary>
    public void ShowAttackedDiscount(bool byCreated)
    {
        if (!byCreated)
        {
            m_effectAttackedDiscount.gameObject.SetActive(true);
            m_effectAttackedDiscount.Play();
            if (m_isMySelf)
                SoundManager.Inst.PlaySfx(Const.SoundType.OffenseOffset);
        }
        else
        {
            m_effectAttackedDiscountByCreateBlock.gameObject.SetActive(true);
            m_effectAttackedDiscountByCreateBlock.Play();
            if (m_isMySelf)
                SoundManager.Inst.PlaySfx(Const.SoundType.OffenseCreateBlockBoxAttacked);
        }
    }

    /// <summary>
    /// Hiding ignores combo; showing passes it to the combo widget, with 0 as the default value.
    /// </summary>
    public void SetCombo(bool isEnabled, int combo = 0)
    {
        if (isEnabled)
        {
            m_goComboUI.gameObject.SetActive(true);
            m_goComboUI.SetCombo(combo);
        }
        else
        {
            m_goComboUI.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Compares with the list's current count so only an increase plays the create effect; e.g.
    /// going from 3 to 10 passes 7 and also plays the tween, from 3 to 5 passes 2 and plays only
    /// the sound, and a decrease just updates the list.
    /// </summary>
    public void SetAttackedBlockCount(int count)
    {
        int prevCount = m_goAttackedBlockList.currCount;
        if (prevCount < count)
            ShowEffectCreateAttackedBlock(count - prevCount);
        m_goAttackedBlockList.SetAttackedBlockCount(count);
    }

    /// <summary>
    /// Maps a world position into the combo effect parent's local space, for placing combo block
    /// effects under that parent.
    /// </summary>
    public Vector3 GetComboBlockEffectFromWorldPosToLocalPos(Vector3 worldPos)
    {
        return m_transParentComboBlockEffect.InverseTransformPoint(worldPos);
    }

    /// <summary>
    /// The sound plays for any increase; the threshold of 7 gates only the stronger tween.
    /// </summary>
    void ShowEffectCreateAttackedBlock(int addCount)
    {
        SoundManager.Inst.PlaySfx(Const.SoundType.OffenseWaitingRoom);

        if (addCount >= 7)
        {
            m_goEffectAttackedByOther.enabled = true;
            m_goEffectAttackedByOther.ResetToBeginning();
        }
    }


    /// <summary>
    /// The base slot has no game-over display; the local-player subclass supplies one.
    /// </summary>
    public virtual void SetShowGameOver(bool showGameOver, bool immediate)
    {
    }

    public virtual void SetShowShutter(GameCloseShutter.ShutterState state, int rankNum)
    {
        m_gameCloseShutter.SetState(state, rankNum);
    }

    public GameCloseShutter.ShutterState GetShutterState()
    {
        return m_gameCloseShutter.state;
    }

    public float GetShutterCloseTime()
    {
        return m_gameCloseShutter.closeTime;
    }

    public virtual void ShowGameCloseShutterAndGameOver(int rankNum)
    {
    }

    public virtual void SetGameLoseUI(bool showLoseUI, bool showShutter, int rankNum)
    {
    }

    /// <summary>
    /// Reports whether the shutter animation is running, not whether the lose panel is shown.
    /// </summary>
    public bool IsPlayingLoseUI()
    {
        return m_gameCloseShutter.isPlaying;
    }

    public virtual void InitGameFrame(GameSlotType.SlotType slotType, bool isTeamMySelf)
    {
    }

    public virtual void ShowLastLoseArrowAni(bool show, int stateIdx = 0)
    {
    }

    /// <summary>
    /// Only the local-player subclass has the arrow animator, so other slots report false.
    /// </summary>
    public virtual bool IsPlayingLastLoseArrowAni()
    {
        return false;
    }
    
}
[System.Serializable]
public class GameSlotUIMySelf : GameSlotUI
{
    [SerializeField] public GameObject m_parentActionUI;
    public GameObject parentActionUI { get { return m_parentActionUI; } }

    [SerializeField] public GameObject m_goGameLoseUI;
    [SerializeField] public TweenScale m_goGameLoseUIEnable;
    [SerializeField] public Animator m_goTutorialSkillUsing;
    public Animator goTutorialSkillUsing { get { return m_goTutorialSkillUsing; } }
    [SerializeField] public Animator m_goLastLoseArrow;

    /// <summary>
    /// Last requested visibility; CoShowGameLoseUI reads it after its delay, so a
    /// SetShowGameOver(false) made meanwhile stops the panel from appearing.
    /// </summary>
    bool m_showGameOver;

    /// <summary>
    /// Animator state names chosen by stateIdx in ShowLastLoseArrowAni.
    /// </summary>
    string[] LastLoseAniState = new string[3] { "Ani_win_light_after_shutter", "Ani_win_light_after_shutter_01", "Ani_win_light_after_shutter_02" };


    /// <summary>
    /// After the base setup, closes the frame, clears the shutter and hides the game-over panel
    /// immediately so a reused slot starts clean.
    /// </summary>
    public override void Init(bool isMySelf, Const.EffectType attackedDiscount, Const.EffectType attackedDiscountByCreateBlock)
    {
        base.Init(isMySelf, attackedDiscount, attackedDiscountByCreateBlock);
        m_goFrameOpen.SetActive(false);
        SetShowShutter(GameCloseShutter.ShutterState.None, 0);
        SetShowGameOver(false, true);
    }

    /// <summary>
    /// Records the flag every time, but only changes visibility when immediate is true; the
    /// deferred case is handled by CoShowGameLoseUI.
    /// </summary>
    public override void SetShowGameOver(bool showGameOver, bool immediate)
    {
        base.SetShowGameOver(showGameOver, immediate);
        m_showGameOver = showGameOver;
        if (immediate)
        {
            // Showing an already active panel is skipped, so its scale tween is not restarted;
            // hiding always goes through.
            if (!m_goGameLoseUI.activeSelf || !m_showGameOver)
            {
                m_goGameLoseUI.SetActive(m_showGameOver);
                if (m_showGameOver)
                {
                    m_goGameLoseUIEnable.enabled = true;
                    m_goGameLoseUIEnable.ResetToBeginning();
                }
            }
        }    
    }

    public override void SetShowShutter(GameCloseShutter.ShutterState state, int rankNum)
    {
        base.SetShowShutter(state, rankNum);
    }

    /// <summary>
    /// Records that the panel should show but defers it; the coroutine is started by name with
    /// rankNum as its argument.
    /// </summary>
    public override void ShowGameCloseShutterAndGameOver(int rankNum)
    {
        base.ShowGameCloseShutterAndGameOver(rankNum);
        SetShowGameOver(true, false);
        StartCoroutine("CoShowGameLoseUI", rankNum);
    }

    IEnumerator CoShowGameLoseUI(int rankNum)
    {
        // A Win or Lose shutter is left as it is; any other state switches to showing the rank.
        if (m_gameCloseShutter.state != GameCloseShutter.ShutterState.Win
            && m_gameCloseShutter.state != GameCloseShutter.ShutterState.Lose)
        {
            m_gameCloseShutter.SetState(GameCloseShutter.ShutterState.Rank, rankNum);
        }

        // Waits frame by frame until the shutter animation ends, then half a second more before
        // the panel opens.
        while (m_gameCloseShutter.isPlaying)
            yield return null;
        yield return new WaitForSeconds(0.5f);

        // Same visibility rule as the immediate path in SetShowGameOver.
        if (!m_goGameLoseUI.activeSelf || !m_showGameOver)
        {
            m_goGameLoseUI.SetActive(m_showGameOver);
            if (m_showGameOver)
            {
                m_goGameLoseUIEnable.enabled = true;
                m_goGameLoseUIEnable.ResetToBeginning();
            }
        }
    }

    /// <summary>
    /// Each game mode leaves the result screen differently: stage play returns to the lobby, AI
    /// modes apply results locally, and online user modes first ask the server.
    /// </summary>
    public void OnClickedExit()
    {
        switch (GameStage.Inst.gameMode)
        {
            case Const.GameMode.Stage:
                m_goGameLoseUI.SetActive(false);
                GameStage.Inst.gameStrategy.GotoLobby(LobbyStage.Page.Stage, true);
                break;
            case Const.GameMode.PVPUserAI:
                m_goGameLoseUI.SetActive(false);
                // Passes the rank, Elo and coin values stored on the local slot unchanged.
                GameStage.Inst.gameSlotMySelf.SetGameResult(
                    GameStage.Inst.gameSlotMySelf.gamePlayRankByServer,
                GameStage.Inst.gameSlotMySelf.gameResultFromEloNum,
                GameStage.Inst.gameSlotMySelf.gameResultToEloNum,
                GameStage.Inst.gameSlotMySelf.gameResultFromCoin,
                GameStage.Inst.gameSlotMySelf.gameResultToCoin);
                GameStage.Inst.gameStrategy.SetGameResult();
                break;
            case Const.GameMode.PVPAI:
                m_goGameLoseUI.SetActive(false);
                // In Team4 the rank is the fixed team-lose rank; the Elo before and after are the
                // same and both coin values are zero.
                int rank = GameStage.Inst.slotType == GameSlotType.SlotType.Team4 ? GameValue.GameTeamLoseRank : GameStage.Inst.gameSlotMySelf.gamePlayRankByServer;
                GameStage.Inst.gameSlotMySelf.SetGameResult(rank, UserData.Inst.eloNum, UserData.Inst.eloNum, 0, 0);
                GameStage.Inst.gameStrategy.SetGameResult();
                break;
            case Const.GameMode.PVPUser:
            case Const.GameMode.PVPUserFriendly:
                // The panel stays visible until the server callback arrives.
                GameServerManager.Inst.OnReqExitResultGame(OnCallbackReqExitResultGame);
                break;
            default:
                Debug.LogError("[GameSlot] Exit GameStage! Invalid GameMode : " + GameStage.Inst.gameMode);
                break;
        }
    }

    /// <summary>
    /// On success applies the stored results as in the PVPUserAI case; on failure shows a notice
    /// only while the panel is still visible, and its OK button goes to the login callback.
    /// </summary>
    private void OnCallbackReqExitResultGame(bool success)
    {
        if (success)
        {
            m_goGameLoseUI.SetActive(false);
            GameStage.Inst.gameSlotMySelf.SetGameResult(
                GameStage.Inst.gameSlotMySelf.gamePlayRankByServer,
                GameStage.Inst.gameSlotMySelf.gameResultFromEloNum,
                GameStage.Inst.gameSlotMySelf.gameResultToEloNum,
                GameStage.Inst.gameSlotMySelf.gameResultFromCoin,
                GameStage.Inst.gameSlotMySelf.gameResultToCoin);
            GameStage.Inst.gameStrategy.SetGameResult();
        }
        else if(m_goGameLoseUI.activeSelf)
        {
            PopupManager.Inst.AddNoticeSimple(Notice.Type.Ok, Const.StringKey(179), StageManager.Inst.CallbackGotoLogin, false);
        }
            
    }

    /// <summary>
    /// The local player's shutter is initialised with true as its first argument, while opponents
    /// pass false.
    /// </summary>
    public override void InitGameFrame(GameSlotType.SlotType slotType, bool isTeamMySelf)
    {
        m_gameCloseShutter.Init(true, isTeamMySelf);
    }

    public override void ShowLastLoseArrowAni(bool show, int stateIdx = 0)
    {
        if (show)
        {
            m_goLastLoseArrow.gameObject.SetActive(true);

            // AnimatorState에 따라 다른 모션을 보여준다
            if (stateIdx < 0 || stateIdx >= LastLoseAniState.Length)
            {
                return;
            }
            // Layer -1 with normalized time 0 restarts the chosen state from its beginning even if
            // it is already playing.
            m_goLastLoseArrow.Play(LastLoseAniState[stateIdx], -1, 0.0f);
        }
        else
        {
            m_goLastLoseArrow.gameObject.SetActive(false);
        }

    }

    public override bool IsPlayingLastLoseArrowAni()
    {
        // An inactive arrow counts as not playing, whatever the animator reports.
        if (m_goLastLoseArrow.gameObject.activeSelf && Help.IsAnimatorPlaying(m_goLastLoseArrow))
        {
            return true;
        }
        return false;
    }
}

[System.Serializable]
public class GameSlotUIOther : GameSlotUI
{
    /// <summary>
    /// Values index m_goGameTeam; Max is the expected array length and None lies outside it.
    /// </summary>
    private enum TeamIcon
    {
        None = -1,
        Blue = 0,
        Red = 1,
        Yellow = 2,
        Violet = 3,
        Max = 4,
    }

    /// <summary>
    /// Values index m_goGameFrame; Max is the expected array length.
    /// </summary>
    private enum GameFrame
    {
        FFA = 0,
        TeamMySelf = 1,
        TeamEnemy = 2,
        Max = 3,
    }

    /// <summary>
    /// Indexed by GameSlot.State; SetState keeps exactly one entry active.
    /// </summary>
    [SerializeField] public GameObject[] m_goStateUI;
    [SerializeField] public GameObject m_goLoading;
    [SerializeField] public GameObject m_goUserInfo;
    [SerializeField] public UITexture m_goUserFlag;
    [SerializeField] public UILabel m_goUserId;
    [SerializeField] public TweenController m_goTweenBallShot;
    [SerializeField] public TweenAlpha[] m_goTweenWarning;
    public TweenController tweenBallShot { get { return m_goTweenBallShot; } }
    public TweenAlpha[] tweenWarning { get { return m_goTweenWarning; } }

    [SerializeField] public SkillButton m_useSkillButton;
    [SerializeField] public GameObject[] m_goGameFrame;
    [SerializeField] public GameObject m_goGameTeamParent;
    [SerializeField] public GameObject[] m_goGameTeam;
    [SerializeField] public TweenController m_goTweenLastLose;


    /// <summary>
    /// Checks that each array matches its enum's Max; a mismatch is only logged, and later indexing
    /// by enum value can then go out of range.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        if (m_goStateUI.Length != (int)GameSlot.State.Max)
            Debug.LogError(string.Format("[GameSlot] Invalid m_goStateUI.Length {0}/{1}", m_goStateUI.Length, (int)GameSlot.State.Max));
        if (m_goGameFrame.Length != (int)GameFrame.Max)
            Debug.LogError(string.Format("[GameSlot] Invalid m_goGameFrame.Length {0}/{1}", m_goGameFrame.Length, (int)GameFrame.Max));
        if (m_goGameTeam.Length != (int)TeamIcon.Max)
            Debug.LogError(string.Format("[GameSlot] Invalid m_goGameTeam.Length {0}/{1}", m_goGameTeam.Length, (int)TeamIcon.Max));
    }


    /// <summary>
    /// Stops any skill display still running and hides every opponent-only widget so the slot
    /// starts empty.
    /// </summary>
    public override void Init(bool isMySelf, Const.EffectType attackedDiscount, Const.EffectType attackedDiscountByCreateBlock)
    {
        base.Init(isMySelf, attackedDiscount, attackedDiscountByCreateBlock);

        StopCoroutine("UpdateUseSkill");
        m_useSkillButton.gameObject.SetActive(false);
        m_goLoading.SetActive(false);
        m_goTweenBallShot.gameObject.SetActive(false);
        for (int i = 0; i < m_goTweenWarning.Length; ++i)
            m_goTweenWarning[i].gameObject.SetActive(false);
        m_goFrameOpen.SetActive(false);
        m_gameCloseShutter.SetState(GameCloseShutter.ShutterState.Empty, 0);

        ResetLastLoseUI();
    }

    public void InitUserInfo(string userId, string countryCode)
    {
        // GameUserInfo.EmptyUserId as an id marks a seat without a player and hides both name and flag.
        if (userId == GameUserInfo.EmptyUserId)
        {
            m_goUserId.gameObject.SetActive(false);
            m_goUserFlag.gameObject.SetActive(false);
        }
        else
        {
            m_goUserId.gameObject.SetActive(true);
            m_goUserFlag.gameObject.SetActive(true);

            // Looks up Resources/Textures/Flags/<countryCode>; if none is found the load gives
            // null and the flag shows no texture.
            string path = string.Format("Textures/Flags/{0}", countryCode);
            Texture tex = Resources.Load(path, typeof(Texture)) as Texture;
            m_goUserFlag.mainTexture = tex;
            m_goUserId.text = userId;
        }
    }

    public void SetLoading(bool isLoading)
    {
        m_goLoading.SetActive(isLoading);
    }

    /// <summary>
    /// Activates only the state object matching state, then sets frame and shutter per state; the
    /// team icon and user info are hidden only for Empty.
    /// </summary>
    public void SetState(GameSlot.State state, int rank)
    {
        for (int i = 0; i < (int)GameSlot.State.Max; ++i)
            m_goStateUI[i].SetActive(i == (int)state);

        if (state == GameSlot.State.Empty)
        {
            m_goFrameOpen.SetActive(false);
            m_gameCloseShutter.SetState(GameCloseShutter.ShutterState.Empty, 0);
        }
        else if(state == GameSlot.State.Win)
        {
            m_goFrameOpen.SetActive(false);
        }
        else if (state == GameSlot.State.Lose)
        {
            m_goFrameOpen.SetActive(false);
            // As in CoShowGameLoseUI, a Win or Lose shutter is kept and any other shutter shows
            // the rank.
            if (m_gameCloseShutter.state != GameCloseShutter.ShutterState.Win && m_gameCloseShutter.state != GameCloseShutter.ShutterState.Lose)
            {
                m_gameCloseShutter.SetState(GameCloseShutter.ShutterState.Rank, rank);
            }
        }
        else
        {
            // Any state other than Empty, Win or Lose opens the frame and clears the shutter.
            m_goFrameOpen.SetActive(true);
            m_gameCloseShutter.SetState(GameCloseShutter.ShutterState.None, 0);
        }
            

        m_goGameTeamParent.SetActive(state != GameSlot.State.Empty);
        m_goUserInfo.SetActive(state != GameSlot.State.Empty);
    }

    /// <summary>
    /// The list is copied so later changes to the caller's list do not affect the running display;
    /// a new call restarts the display and an empty list just hides the button.
    /// </summary>
    public void UseSkill(List<SkillData> skillDataList)
    {
        if (skillDataList.Count > 0)
        {
            List<SkillData> copy = new List<SkillData>();
            for (int i = 0; i < skillDataList.Count; ++i)
                copy.Add(skillDataList[i]);

            StopCoroutine("UpdateUseSkill");
            StartCoroutine("UpdateUseSkill", copy);
        }
        else
        {
            m_useSkillButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Splits about two seconds over the list: with 4 skills duration is 0.25, so each skill is
    /// shown 0.25 s, marked used for 0.25 s, then hidden.
    /// </summary>
    IEnumerator UpdateUseSkill(List<SkillData> skillDataList)
    {
        float duration = 1.0f;

        if(skillDataList.Count > 0)
            duration = 1.0f / skillDataList.Count;

        for (int i = 0; i < skillDataList.Count; ++i)
        {
            m_useSkillButton.gameObject.SetActive(true);
            m_useSkillButton.InitSkill(0, skillDataList[i]);
            yield return new WaitForSeconds(duration);

            m_useSkillButton.SetUsed();
            yield return new WaitForSeconds(duration);

            m_useSkillButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// FFA types use the FFA frame; Team4 picks the own-team or enemy frame and passes isTeamMySelf
    /// to the shutter. Other types keep FFA and leave the shutter uninitialised.
    /// </summary>
    public override void InitGameFrame(GameSlotType.SlotType slotType, bool isTeamMySelf)
    {
        GameFrame gameFrame = GameFrame.FFA;
        switch (slotType)
        {
            case GameSlotType.SlotType.FFA1:
            case GameSlotType.SlotType.FFA2:
            case GameSlotType.SlotType.FFA3:
            case GameSlotType.SlotType.FFA4:
                gameFrame = GameFrame.FFA;
                m_gameCloseShutter.Init(false, true);
                break;

            case GameSlotType.SlotType.Team4:
                gameFrame = isTeamMySelf ? GameFrame.TeamMySelf : GameFrame.TeamEnemy;
                m_gameCloseShutter.Init(false, isTeamMySelf);
                break;
        }

        // Exactly one frame object stays active; this assumes the array length checked in Awake.
        for (int i = 0; i < (int)GameFrame.Max; ++i)
            m_goGameFrame[i].SetActive(i == (int)gameFrame);
    }

    /// <summary>
    /// For FFA3 or FFA4, opponent index 0 gets Violet, index 1 Red and any higher index Yellow;
    /// FFA1 and FFA2 always get Red, Team4 gets Blue or Red by side, and types not listed keep
    /// Blue.
    /// </summary>
    public void InitTeamIcon(GameSlotType.SlotType slotType, bool isTeamMySelf, int gameSlotOtherIdx)
    {
        TeamIcon teamIcon = TeamIcon.Blue;
        switch (slotType)
        {
            case GameSlotType.SlotType.FFA1:
            case GameSlotType.SlotType.FFA2:
                teamIcon = TeamIcon.Red;
                break;
            case GameSlotType.SlotType.FFA3:
            case GameSlotType.SlotType.FFA4:
                if (gameSlotOtherIdx == 0)
                    teamIcon = TeamIcon.Violet;
                else if (gameSlotOtherIdx == 1)
                    teamIcon = TeamIcon.Red;
                else
                    teamIcon = TeamIcon.Yellow;
                break;
            case GameSlotType.SlotType.Team4:
                teamIcon = isTeamMySelf ? TeamIcon.Blue : TeamIcon.Red;
                break;
        }

        for (int i = 0; i < (int)TeamIcon.Max; ++i)
            m_goGameTeam[i].SetActive(i == (int)teamIcon);
    }


    void ResetLastLoseUI()
    {
        m_goTweenLastLose.gameObject.SetActive(false);
    }
    /// <summary>
    /// Showing activates the tween object and plays its open animation; hiding simply deactivates
    /// it, as ResetLastLoseUI does during Init.
    /// </summary>
    public void SetShowLastLoseUI(bool show)
    {
        if (show)
        {
            m_goTweenLastLose.gameObject.SetActive(true);
            m_goTweenLastLose.PlayTweenOpenAnim();
        }
        else
        {
            m_goTweenLastLose.gameObject.SetActive(false);
        }
    }
}
