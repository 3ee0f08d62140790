using System;
using UnityEngine;

/// <summary>
/// Small helpers shared by the lobby and the game: the UTC day, weighted picks, animator state.
/// </summary>
public static class Help
{
    /// <summary>
    /// Today in UTC as yyyyMMdd (20261214), the form of the dates in the tables.
    /// </summary>
    public static int GetTodayDateUtc()
    {
        DateTime now = DateTime.UtcNow;
        return now.Year * 10000 + now.Month * 100 + now.Day;
    }

    /// <summary>
    /// Whole seconds until the next UTC midnight, when the daily quests roll over.
    /// </summary>
    public static int GetTomorrowLeftTimeUtc()
    {
        DateTime now = DateTime.UtcNow;
        return (int)Math.Ceiling((now.Date.AddDays(1) - now).TotalSeconds);
    }

    /// <summary>
    /// Picks an index with chance proportional to its weight; -1 for an empty list. With no
    /// positive weight at all every index is equally likely.
    /// </summary>
    public static int GetRandomProbIndex(int[] probList)
    {
        if (probList == null || probList.Length == 0)
            return -1;

        int sum = 0;
        for (int i = 0; i < probList.Length; ++i)
        {
            if (probList[i] > 0) sum += probList[i];
        }
        if (sum <= 0)
            return UnityEngine.Random.Range(0, probList.Length);

        int pick = UnityEngine.Random.Range(0, sum);
        for (int i = 0; i < probList.Length; ++i)
        {
            if (probList[i] <= 0) continue;
            if (pick < probList[i]) return i;
            pick -= probList[i];
        }
        return probList.Length - 1;
    }

    /// <summary>
    /// True while the animator's current state has not played to its end.
    /// </summary>
    public static bool IsAnimatorPlaying(Animator animator)
    {
        if (animator == null || !animator.isActiveAndEnabled)
            return false;

        return animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f;
    }
}
