/// <summary>
/// UserData.pvp: the PVP record and rating.
/// </summary>
public class UserPVP
{
    /// <summary>
    /// The values live in SecInt wrappers and are reached only through .Data, and the public
    /// properties below read and write through them.
    /// </summary>
    private SecInt m_eloNum = new SecInt(0);
    private SecInt m_eloGrade = new SecInt(0);
    private SecInt m_playCount = new SecInt(0);
    private SecInt m_winCount = new SecInt(0);

    public int eloNum { get { return m_eloNum.Data; } set { m_eloNum.Data = value; } }
    public int eloGrade { get { return m_eloGrade.Data; } set { m_eloGrade.Data = value; } }
    public int playCount { get { return m_playCount.Data; } set { m_playCount.Data = value; } }
    public int winCount { get { return m_winCount.Data; } set { m_winCount.Data = value; } }

    public void Reset()
    {
        m_eloNum.Data = 0;
        m_eloGrade.Data = 0;
        m_playCount.Data = 0;
        m_winCount.Data = 0;
    }

    public void Save()
    {
        // These key strings are shared with Load, so changing one here without changing Load
        // leaves the saved value unread.
        SecurityPlayerPrefs.SetInt("PVP_EloNum", m_eloNum.Data);
        SecurityPlayerPrefs.SetInt("PVP_EloGrade", m_eloGrade.Data);
        SecurityPlayerPrefs.SetInt("PVP_PlayCount", m_playCount.Data);
        SecurityPlayerPrefs.SetInt("PVP_WinCount", m_winCount.Data);
    }

    public void Load()
    {
        // Each read defaults to 0, the same value Reset sets, so a player with nothing stored
        // loads the reset state.
        m_eloNum.Data = SecurityPlayerPrefs.GetInt("PVP_EloNum", 0);
        m_eloGrade.Data = SecurityPlayerPrefs.GetInt("PVP_EloGrade", 0);
        m_playCount.Data = SecurityPlayerPrefs.GetInt("PVP_PlayCount", 0);
        m_winCount.Data = SecurityPlayerPrefs.GetInt("PVP_WinCount", 0);
    }
}
