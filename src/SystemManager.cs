/*
 * Handles device-level settings: a 60 fps target, the screen sleep timeout, app pause tracking,
 * and a return to login after long absences. SetTimeNoSleep schedules a sleep change, LateUpdate
 * applies it once the time passes, and SetNoSleep applies a change at once and clears any
 * schedule.
 */
using UnityEngine;
using LitJson;

public class SystemManager : MonoBehaviour 
{
    bool m_nextNoSleep = false;
    /// <summary>
    /// 0 means no change is pending.
    /// </summary>
    float m_nextNoSleepTime = 0.0f;

    static SystemManager m_inst = null;
    public static SystemManager Inst
    {
        get
        {
            if (m_inst == null)
            {
                GameObject go = GameObject.Find("SystemManager");
                m_inst = go.GetComponent<SystemManager>();
            }
            return m_inst;
        }
    }

    const float CheckPauseTime = 600.0f;// 10min
    float m_pauseTime = 0.0f;
    bool m_isPauseApplication = false;
    public bool isPauseApplication
    {
        get{return m_isPauseApplication;}
    }


    void Awake()
    {
        Application.targetFrameRate = 60;

        m_isPauseApplication = false;
    }

    void LateUpdate()
    {
        if (m_nextNoSleepTime > 0.0f && Time.time > m_nextNoSleepTime)
        {
            SetNoSleep(m_nextNoSleep);
        }
    }

    /// <summary>
    /// Also clears any pending change, so a direct call cancels an earlier SetTimeNoSleep.
    /// </summary>
    public void SetNoSleep(bool noSleep)
    {
        if (noSleep)
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }
        else
        {
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
        }
        m_nextNoSleep = false;
        m_nextNoSleepTime = 0.0f;
    }

    public void SetTimeNoSleep(bool noSleep, float changeTime)
    {
        m_nextNoSleep = noSleep;
        // At Time.time 30 with changeTime 5, the change is applied by the first LateUpdate after
        // 35.
        m_nextNoSleepTime = Time.time + changeTime;
    }

    /// <summary>
    /// Losing focus records RealTime.time. On regaining focus after more than 600 seconds away (for
    /// example 700), the login scene is reloaded, and the stamp is cleared either way.
    /// </summary>
    void OnApplicationFocus(bool hasFocus)
    {
        UserData.Inst.ConnectLog(hasFocus);

        if (!hasFocus)
        {
            m_pauseTime = RealTime.time;
        }
        else if (m_pauseTime > 0.0f)
        {
            if ((RealTime.time - m_pauseTime) > CheckPauseTime)
            {
                Debug.LogWarning(string.Format("[System] OnApplicationFocus Too long hasFocus(false) Time:{0:f2}", (RealTime.time - m_pauseTime)));

                StageManager.Inst.CallbackGotoLogin(0);
            }
            m_pauseTime = 0.0f;
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        m_isPauseApplication = pauseStatus;
    }
}
