/// <summary>
/// One daily quest slot: which quest, its progress, the day it belongs to and whether its reward
/// was taken. A change of progress or of the reward flag marks the slot modified, so the next web
/// save sends it; the game server's own claim (isRewardedByServer) is the same flag, set without
/// marking it, as the server already holds it.
/// </summary>
public class QuestData
{
    private int m_questId = 0;
    private int m_count = 0;
    private int m_date = 0;
    private bool m_isRewarded = false;
    private bool m_isModified = false;
    private CSVQuestInfo m_csvQuestInfo = null;

    public int questId
    {
        get { return m_questId; }
        set
        {
            if (m_questId != value)
            {
                m_isModified = true;
                m_csvQuestInfo = null;
            }
            m_questId = value;
        }
    }
    public int count
    {
        get { return m_count; }
        set { if (m_count != value) m_isModified = true; m_count = value; }
    }
    public int date
    {
        get { return m_date; }
        set { if (m_date != value) m_isModified = true; m_date = value; }
    }
    public bool isRewarded
    {
        get { return m_isRewarded; }
        set { if (m_isRewarded != value) m_isModified = true; m_isRewarded = value; }
    }
    public bool isRewardedByServer
    {
        get { return m_isRewarded; }
        set { m_isRewarded = value; }
    }
    public bool isModified
    {
        get { return m_isModified; }
        set { m_isModified = value; }
    }

    /// <summary>
    /// The quest's table row, null for an empty slot or an id the table does not have.
    /// </summary>
    public CSVQuestInfo csvQuestInfo
    {
        get
        {
            if (m_csvQuestInfo == null && m_questId != 0)
                CSVManager.Inst.questInfo.TryGetValue(m_questId, out m_csvQuestInfo);
            return m_csvQuestInfo;
        }
    }

    public Const.QuestType questType
    {
        get { return csvQuestInfo == null ? Const.QuestType.None : (Const.QuestType)csvQuestInfo.questType; }
    }
}
