using System.Collections.Generic;

/// <summary>
/// UserData.stageReward: the chapters whose clear reward has been granted.
/// </summary>
public class UserStageReward
{
    private List<int> m_rewardedChapter = new List<int>();

    /// <summary>
    /// A chapter is kept once, however often the server reports it.
    /// </summary>
    public void AddRewardedChapter(int chapter)
    {
        if (!m_rewardedChapter.Contains(chapter))
            m_rewardedChapter.Add(chapter);
    }

    public void Reset()
    {
        m_rewardedChapter.Clear();
    }

    public void Save()
    {
        SecurityPlayerPrefs.SetInt("StageReward_Count", m_rewardedChapter.Count);
        for (int i = 0; i < m_rewardedChapter.Count; ++i)
        {
            SecurityPlayerPrefs.SetInt(string.Format("StageReward_Chapter{0:000}", i), m_rewardedChapter[i]);
        }
    }

    public void Load()
    {
        m_rewardedChapter.Clear();
        int count = SecurityPlayerPrefs.GetInt("StageReward_Count", 0);
        for (int i = 0; i < count; ++i)
        {
            int chapter = SecurityPlayerPrefs.GetInt(string.Format("StageReward_Chapter{0:000}", i), 0);
            if (chapter > 0)
                AddRewardedChapter(chapter);
        }
    }
}
