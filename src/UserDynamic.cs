/// <summary>
/// UserData.dynamic: the day, the tutorial progress and the counters the lobby shows.
/// </summary>
public class UserDynamic
{
    /// <summary>
    /// Where a new user's tutorial stands. The login goes straight to the lobby, whose menu accepts
    /// only a tutorial step or Complete (PageMenu.InitTutorialUI); so a new user starts with the
    /// tutorial done.
    /// </summary>
    public const Const.TutorialStep NewUserTutorialStep = Const.TutorialStep.Complete;

    private Const.TutorialStep m_tutorialStep = NewUserTutorialStep;
    private int m_tutorialReward = 0;
    private int m_cardPackCoinLeftCount = 0;

    /// <summary>
    /// Today's UTC date as yyyyMMdd, the day the daily quests belong to.
    /// </summary>
    public int todayDate { get { return Help.GetTodayDateUtc(); } }

    public Const.TutorialStep tutorialStep { get { return m_tutorialStep; } set { m_tutorialStep = value; } }

    /// <summary>
    /// From the first tutorial step up to (not including) Complete.
    /// </summary>
    public bool isTutorial { get { return m_tutorialStep > Const.TutorialStep.None && m_tutorialStep < Const.TutorialStep.Complete; } }

    /// <summary>
    /// The tutorial reward the game server last granted.
    /// </summary>
    public int tutorialReward { get { return m_tutorialReward; } set { m_tutorialReward = value; } }

    /// <summary>
    /// Card packs still to be bought with coins; more than 0 shows the shop's new badge.
    /// </summary>
    public int cardPackCoinLeftCount { get { return m_cardPackCoinLeftCount; } set { m_cardPackCoinLeftCount = value; } }

    public void Reset()
    {
        m_tutorialStep = NewUserTutorialStep;
        m_tutorialReward = 0;
        m_cardPackCoinLeftCount = 0;
    }

    public void Save()
    {
        SecurityPlayerPrefs.SetInt("Dynamic_TutorialStep", (int)m_tutorialStep);
        SecurityPlayerPrefs.SetInt("Dynamic_TutorialReward", m_tutorialReward);
        SecurityPlayerPrefs.SetInt("Dynamic_CardPackCoinLeft", m_cardPackCoinLeftCount);
    }

    public void Load()
    {
        m_tutorialStep = (Const.TutorialStep)SecurityPlayerPrefs.GetInt("Dynamic_TutorialStep", (int)NewUserTutorialStep);
        m_tutorialReward = SecurityPlayerPrefs.GetInt("Dynamic_TutorialReward", 0);
        m_cardPackCoinLeftCount = SecurityPlayerPrefs.GetInt("Dynamic_CardPackCoinLeft", 0);
    }
}
