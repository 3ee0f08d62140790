/*
 * Switches the app between login, lobby and game stages, each an NGUI child cloned from a prefab
 * under this object, and controls a camera blur. ChangeStage starts a coroutine that fades out,
 * waits half a second, closes popups, records the previous stage and activates only the target
 * stage's object. It then unloads unused assets, runs garbage collection, waits for the lobby to
 * finish loading when entering it, and fades back in. Leaving a game for the lobby destroys the
 * game stage and creates a fresh inactive one in its place.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using SuperBlur;

public class StageManager : MonoBehaviour
{
    public enum StageType
    {
        Login = 0,
        Lobby,
        Game
    }
    
    /// <summary>
    /// None is -1 so it never indexes BlurOptions; the other values index it in declaration order.
    /// </summary>
    public enum BlurType
    {
        None = -1,
        Weak,
        Strong,
        Max
    }
    /// <summary>
    /// One entry per BlurType from Weak up to Max, in enum order; Awake logs an error if the length
    /// differs.
    /// </summary>
    static BlurOption[] BlurOptions = new BlurOption[]
    {
        new BlurOption(1.0f, 1, 1),     // BlurType.Weak
        new BlurOption(1.0f, 2, 2)      // BlurType.Strong
    };

    public GameObject m_prefabLoginStage;
    public GameObject m_prefabLobbyStage;
    public GameObject m_prefabGameStage;

    LoginStage m_loginStage = null;
    LobbyStage m_lobbyStage = null;
    GameStage m_gameStage = null;

    /// <summary>
    /// Both start at Login, so the first ChangeStage(Login) from Start records Login as the
    /// previous stage.
    /// </summary>
    StageType m_preStage = StageType.Login;
    StageType m_currStage = StageType.Login;

    static StageManager m_inst = null;
    BlurType m_blurType = BlurType.None;
    public SuperBlur.SuperBlurFast m_goCameraBlur;

    public static StageManager Inst
    {
        get
        {
            if (m_inst == null)
            {
                GameObject go = GameObject.Find("StageManager");
                m_inst = go.GetComponent<StageManager>();
            }
            return m_inst;
        }
    }

    public LoginStage loginStage
    {
        get { return m_loginStage; }
    }
    public LobbyStage lobbyStage
    {
        get { return m_lobbyStage; }
    }
    public GameStage gameStage
    {
        get { return m_gameStage; }
    }
    public StageType prevStage
    {
        get { return m_preStage; }
    }
    public StageType currStage
    {
        get { return m_currStage; }
    }
    public SuperBlurFast goCameraBlur
    {
        get{ return m_goCameraBlur; }
    }

    /// <summary>
    /// The login stage is created inactive here and shown by ChangeStage(Login) in Start; lobby and
    /// game stages are not created here.
    /// </summary>
    void Awake()
    {
        m_goCameraBlur.enabled = false;
        CreateLoginStage(false);

        if (BlurOptions.Length != (int)BlurType.Max)
        {
            Debug.LogError(string.Format("[StageManager] Error BlurOptions.Length != (int)BlurType.Max! {0}/{1}", BlurOptions.Length, (int)BlurType.Max));
        }
    }

    void Start()
    {
        ChangeStage(StageType.Login);
    }

    /// <summary>
    /// Adds a new child on every call, with no check for an existing one, and replaces the stored
    /// reference.
    /// </summary>
    public void CreateLoginStage(bool active)
    {
        GameObject go = NGUITools.AddChild(gameObject, m_prefabLoginStage);
        go.name = "LoginStage";
        go.SetActive(active);
        m_loginStage = go.GetComponent<LoginStage>();
    }

    /// <summary>
    /// Instantiates the prefab only on the first call; later calls just toggle active.
    /// </summary>
    public void CreateLobbyStage(bool active)
    {
        if (m_lobbyStage == null)
        {
            GameObject go = NGUITools.AddChild(gameObject, m_prefabLobbyStage);
            go.name = "LobbyStage";
            m_lobbyStage = go.GetComponent<LobbyStage>();
        }
        m_lobbyStage.gameObject.SetActive(active);
    }

    public void CreateGameStage(bool active)
    {
        if (m_gameStage == null)
        {
            GameObject go = NGUITools.AddChild(gameObject, m_prefabGameStage);
            go.name = "GameStage";
            m_gameStage = go.GetComponent<GameStage>();
        }
        m_gameStage.gameObject.SetActive(active);
    }

    public void ChangeStage(StageType stage)
    {
        // Started by name, which also lets StopCoroutine("ChangeStageSmooth") cancel a switch in
        // progress.
        StartCoroutine("ChangeStageSmooth", stage);
    }
    IEnumerator ChangeStageSmooth(StageType stage)
    {
        FadeInOutManager.Inst.SetFadeOut();
        yield return new WaitForSeconds(0.5f);

        PopupManager.Inst.ClosePopupAll();

        // Recorded before the switch because the branches below compare against m_preStage.
        m_preStage = m_currStage;
        m_currStage = stage;

        switch (stage)
        {
            case StageType.Login:
                if (m_loginStage != null) m_loginStage.gameObject.SetActive(true);
                if (m_lobbyStage != null) m_lobbyStage.gameObject.SetActive(false);
                if (m_gameStage != null) m_gameStage.gameObject.SetActive(false);
                break; 

            case StageType.Lobby:
                if (m_loginStage != null) m_loginStage.gameObject.SetActive(false);
                if (m_lobbyStage != null) m_lobbyStage.gameObject.SetActive(true);
                if (m_gameStage != null) m_gameStage.gameObject.SetActive(false);

                // Coming back from a game switches BGM, updates the time scale and replaces the
                // used game stage with a fresh inactive copy; from any other stage the lobby is
                // set up with InitLobbyFromLogin instead.
                if (m_preStage == StageType.Game)
                {
                    SoundManager.Inst.PlayBgm(Const.SoundType.BgmLobbyMain);
                    Const.Inst.UpdateTimeScale();

                    // m_gameStage is dereferenced here, so this branch needs a game stage to have
                    // been created.
                    NGUITools.DestroyImmediate(m_gameStage.gameObject);
                    m_gameStage = null;
                    CreateGameStage(false);
                }
                else
                {
                    m_lobbyStage.InitLobbyFromLogin(1.0f);
                }
                break;

            case StageType.Game:
                GameStage.Inst.LoadStage();

                // Slot choice: FFA mode gives FFA1, the tutorial steps Result04 or GamePlay02 give
                // FFA2, and everything else uses GameStage's own slotType.
                GameSlotType.SlotType matchSlotType = GameSlotType.SlotType.None;
                if (GameStage.Inst.gameMode == Const.GameMode.FFA)
                {
                    matchSlotType = GameSlotType.SlotType.FFA1;
                }
                else if (UserData.Inst.dynamic.tutorialStep == Const.TutorialStep.Result04 ||
                    UserData.Inst.dynamic.tutorialStep == Const.TutorialStep.GamePlay02)
                {
                    matchSlotType = GameSlotType.SlotType.FFA2;
                }
                else
                {
                    matchSlotType = GameStage.Inst.slotType;
                }

                // The match-to-game transition runs only when arriving from the lobby in a mode
                // other than FFA.
                if (m_preStage == StageType.Lobby && GameStage.Inst.gameMode != Const.GameMode.FFA)
                {
                    FadeInOutManager.Inst.EnableMatchToGameStage(matchSlotType, GameStage.Inst.gameStrategy.gameUserInfo);
                }

                if (m_loginStage != null) m_loginStage.gameObject.SetActive(false);
                if (m_lobbyStage != null) m_lobbyStage.gameObject.SetActive(false);
                if (m_gameStage != null) m_gameStage.gameObject.SetActive(true);
                SoundManager.Inst.PlayBgm(Const.SoundType.BgmGameMain);
                break;

            default:
                Debug.LogError("[StageManager] Invalid StageType : " + stage);
                break;
        }

        // Asset unloading and garbage collection are each followed by a one-frame yield before the
        // next step.
        Resources.UnloadUnusedAssets();
        yield return null;

        System.GC.Collect();
        yield return null;

        // When entering the lobby, polls LobbyStage.Inst.IsLoadingComplete once per frame, then
        // waits two more frames before fading in.
        bool toLobby = (stage == StageType.Lobby);
        if (toLobby)
        {
            while (!LobbyStage.Inst.IsLoadingComplete())
            {
                yield return null;
            }
            yield return null;
            yield return null;
        }

        // A game-to-game reload waits an extra 0.5 seconds before the fade-in.
        bool reloadGame = (m_preStage == StageType.Game && m_currStage == StageType.Game);
        if (reloadGame)
        {
            yield return new WaitForSeconds(0.5f);
        }

        FadeInOutManager.Inst.SetFadeIn();
    }

    /// <summary>
    /// Setting the same type again returns early. None turns the component off, and any other value
    /// indexes BlurOptions, so Strong (1) uses the second entry.
    /// </summary>
    public void SetBlur(BlurType blurType)
    {
        if (m_blurType == blurType) return;
        m_blurType = blurType;

        if (blurType != BlurType.None)
        {
            m_goCameraBlur.enabled = true;
            m_goCameraBlur.interpolation = BlurOptions[(int)blurType].interpolation;
            m_goCameraBlur.downsample = BlurOptions[(int)blurType].downsample;
            m_goCameraBlur.iterations = BlurOptions[(int)blurType].iterations;
        }
        else
        {
            m_goCameraBlur.enabled = false;
        }
    }
    public bool IsBlurOn()
    {
        return m_goCameraBlur.enabled;
    }

    /// <summary>
    /// Clears and saves user data before reloading the first scene.
    /// </summary>
    public void CallbackResetAndGotoLogin(int ret)
    {
        UserData.Inst.Reset();
        UserData.Inst.Save();

        CallbackGotoLogin(ret);
    }

    /// <summary>
    /// LoadScene(0) loads the first scene in the build settings, replacing the current scene.
    /// </summary>
    public void CallbackGotoLogin(int ret)
    {
        // Scene Load
        SceneManager.LoadScene(0);
    }
}
