/*
 * Plays sound effects, background music and block-hit sounds through pools of AudioSource objects
 * that Awake clones from one prefab under a parent object. PlaySfx looks up a CSV sound entry,
 * prunes a per-key record of which pool slots are still playing, enforces the entry's maxCount,
 * then searches round-robin from the current index for an idle source. Block hits use a separate
 * pool whose volume falls as more hits overlap. Each hit hands its clip length, volume and
 * OnCallbackHitSoundEnd to a WaitAndCallback, and that callback lowers the shared counters in
 * BlockHitSoundOption. The user's sfxOn and bgmOn flags gate playback, and BGM has one dedicated
 * source.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shared tuning and running state for block hits: PlayAudioClipHit raises playingCount and
/// volumeSum, OnCallbackHitSoundEnd lowers them, and the check fields set the ignore window and how
/// volume falls with overlap.
/// </summary>
public class BlockHitSoundOption
{
    public float volume = 1.0f;
    public float volumeSum;
    public float lastPlayTime;
    public int playingCount;
    public int checkHitPlayingCount;
    public float checkVolumeMin = 0.5f;
    public int checkVolumePercent;
    public float checkIgnoreTime;
    /// <summary>
    /// Cast to int and used to index m_blockHit, so that array needs an entry for each SoundHitType
    /// value below Max.
    /// </summary>
    public SoundManager.SoundHitType checkType = SoundManager.SoundHitType.Ver1_00;
}

public class SoundManager : MonoBehaviour 
{
    public enum SoundHitType
    {
        BBTAN,
        Ver1_00,
        Max
    }
    /*************
        Common
    *************/

    public GameObject m_parentAudio;
    public GameObject m_prefabAudio;

	public AudioClip m_audioLogo;
	public float m_volumnLogo;

    // SFX
    public int m_audioSfxCount;
    /// <summary>
    /// Effect pool filled in Awake with m_audioSfxCount sources; PlaySfx returns positions in this
    /// list.
    /// </summary>
    List<AudioSource> m_audioSfx = new List<AudioSource>();
    /// <summary>
    /// Slot where the next round-robin search starts; PlaySfx moves it one past the slot it used
    /// and wraps it to 0.
    /// </summary>
    int m_audioSfxIdx = 0;

    // BGM
    AudioSource m_audioBgm;

    // Check SFX
    Dictionary<int, List<int>> m_checkCountList = new Dictionary<int, List<int>>();

    BlockHitSoundOption m_hitOption = new BlockHitSoundOption();
    public BlockHitSoundOption hitOption
    {
        get{return m_hitOption;}
    }



    /*************
        BlockHit
    *************/

    public int m_audioHitCount;
    List<AudioSource> m_audioHit = new List<AudioSource>();
    /// <summary>
    /// Index-aligned with m_audioHit: entry i is the WaitAndCallback on the same cloned object as
    /// source i.
    /// </summary>
    List<WaitAndCallback> m_audioHitCallback = new List<WaitAndCallback>();
    
    public AudioClip[] m_blockHit;
    int m_audioHitIdx;

    /// <summary>
    /// Time the "all sources busy" error was last logged; while nonzero the error is not repeated,
    /// and LateUpdate clears it 5 seconds later.
    /// </summary>
    float timePlaySfxOverLog;

    static SoundManager m_inst = null;
    /// <summary>
    /// On first access finds the scene object named "SoundManager" and caches its component, so
    /// that object must exist in the scene.
    /// </summary>
    public static SoundManager Inst
    {
        get
        {
            if (m_inst == null)
            {
                GameObject go = GameObject.Find("SoundManager");
                m_inst = go.GetComponent<SoundManager>();
            }
            return m_inst;
        }
    }

    /// <summary>
    /// Builds every pool before any play call can run; the sizes come from the inspector counts
    /// m_audioSfxCount and m_audioHitCount.
    /// </summary>
    void Awake()
    {

        for (int i = 0; i < m_audioSfxCount; ++i)
        {
            var go = NGUITools.AddChild(m_parentAudio, m_prefabAudio);
            go.name = string.Format("AudioSfx_{0:00}", i);
            m_audioSfx.Add(go.GetComponent<AudioSource>());
        }

        GameObject goBgm = NGUITools.AddChild(m_parentAudio, m_prefabAudio);
        goBgm.name = "AudioBgm";
        m_audioBgm = goBgm.GetComponent<AudioSource>();

        for (int i = 0; i < m_audioHitCount; ++i)
        {
            var go = NGUITools.AddChild(m_parentAudio, m_prefabAudio);
            go.name = string.Format("AudioHit_{0:00}", i);
            m_audioHit.Add(go.GetComponent<AudioSource>());
            m_audioHitCallback.Add(go.GetComponent<WaitAndCallback>());
        }
    }

    /// <summary>
    /// Out-of-range indices are ignored, so the -1 that PlaySfx returns on failure can be passed
    /// here with no effect.
    /// </summary>
    public void StopSfx(int index)
    {
        if (index >= 0 && index < m_audioSfx.Count)
        {
            m_audioSfx[index].Stop();
        }
    }

    public bool IsPlayingSfx(int index)
    {
        if (index < 0 || index >= m_audioSfx.Count)
        {
            return false;
        }
        return m_audioSfx[index].isPlaying;       
    }

    void LateUpdate()
    {
        if (timePlaySfxOverLog > 0.0f && Time.time - timePlaySfxOverLog > 5.0f)
        {
            timePlaySfxOverLog = 0.0f;
        }
    }

    /// <summary>
    /// Returns the pool slot used, for later StopSfx or IsPlayingSfx calls, or -1 when effects are
    /// off, the type is unknown, the maxCount is reached or every source is busy.
    /// </summary>
    public int PlaySfx(Const.SoundType type)
    {
        if (!UserData.Inst.userStuff.sfxOn) return -1;

        CSVSoundInfo soundInfo;
        if (!CSVManager.Inst.soundInfo.TryGetValue((int)type, out soundInfo ))
        {
            Debug.LogError("[Sound] invalid SoundType : " + type);
            return -1;
        }

        // 현재 플레이 상황 체크
        if (m_checkCountList.Count > 0)
        {
            // Removals are gathered in listRemove and applied after the loop, because a Dictionary
            // can't be changed while it is being enumerated.
            List<int> listRemove = new List<int>();
            foreach (var check in m_checkCountList)
            {
                var indexList = check.Value;
                for (int i = 0; i < indexList.Count; ++i)
                {
                    var index = indexList[i];
                    if (m_audioSfx[index].isPlaying == false)
                    {
                        indexList.RemoveAt(i);
                        // Steps back so the element that shifted into position i is also checked.
                        i--;
                    }
                }
                if (indexList.Count == 0)
                {
                    listRemove.Add(check.Key);
                }
            }
            for (int i = 0; i < listRemove.Count; ++i)
            {
                m_checkCountList.Remove(listRemove[i]);
            }
        }

        // 플레이 최대 숫자 체크
        List<int> listPlaying;
        // A maxCount of 0 or less means no limit, and such sounds are never tracked. With maxCount
        // 2 and two tracked slots still playing, the call returns -1.
        if (soundInfo.maxCount > 0)
        {
            if (m_checkCountList.TryGetValue(soundInfo.key, out listPlaying))
            {
                if (listPlaying.Count >= soundInfo.maxCount)
                {
                    return -1;
                }
            }
        }

        // 놀고 있는 소스 찾기
        int indexNext = -1;
        for (int i = 0; i < m_audioSfx.Count; ++i)
        {
            // With 8 sources and m_audioSfxIdx 6, the slots checked are 6, 7, 0, 1 and so on, and
            // the first idle one is taken.
            var index = (m_audioSfxIdx + i) % m_audioSfx.Count;
            if (m_audioSfx[index].isPlaying) continue;
	            
            indexNext = index;
            break;
        }
        if (indexNext == -1)
        {
            if (timePlaySfxOverLog == 0)
            {
                timePlaySfxOverLog = Time.time;
                Debug.LogError("[Sound] m_audioSfx is playing All!!");
            }
            return -1;
        }
        m_audioSfxIdx = indexNext;

		m_audioSfx[m_audioSfxIdx].Stop();
        m_audioSfx[m_audioSfxIdx].clip = soundInfo.clip;
        m_audioSfx[m_audioSfxIdx].volume = soundInfo.volume;
        m_audioSfx[m_audioSfxIdx].loop = soundInfo.loop;
        m_audioSfx[m_audioSfxIdx].Play();

        // 플레이 확인 리스트에 추가
        if (soundInfo.maxCount > 0)
        {
            if (m_checkCountList.TryGetValue(soundInfo.key, out listPlaying))
            {
                listPlaying.Add(m_audioSfxIdx);
            }
            else
            {
                listPlaying = new List<int>();
                listPlaying.Add(m_audioSfxIdx);
                m_checkCountList.Add(soundInfo.key, listPlaying);
            }
        }
        var played = m_audioSfxIdx;

        m_audioSfxIdx++;
        if (m_audioSfxIdx >= m_audioSfx.Count)
        {
            m_audioSfxIdx = 0;
        }
        return played;
    }

    /// <summary>
    /// Always stops the current track first, so None simply silences BGM.
    /// </summary>
    public void PlayBgm(Const.SoundType type)
    {
        m_audioBgm.Stop();
        if (type == Const.SoundType.None) return;

        CSVSoundInfo soundInfo;
        if (!CSVManager.Inst.soundInfo.TryGetValue((int)type, out soundInfo ))
        {
            Debug.LogError("[Sound] invalid SoundType : " + type);
            return;
        }

        // Clip, volume and loop are set even when bgmOn is false, so a later SetEnableBgm(true) or
        // unpause plays the right track.
        m_audioBgm.clip = soundInfo.clip;
        m_audioBgm.volume = soundInfo.volume;
        m_audioBgm.loop = soundInfo.loop;

        if (!UserData.Inst.userStuff.bgmOn) return;
        m_audioBgm.Play();
    }
    // End SFX / BGM

    public void SetPause(bool pause)
    {
        // Pausing covers BGM and every effect source. Resuming restarts BGM with Play and unpauses
        // only looping effects, so paused one-shot sources are left paused.
        if (pause)
        {
            m_audioBgm.Pause();
            for (int i = 0; i < m_audioSfx.Count; ++i)
            {
                m_audioSfx[i].Pause();
            }
        }
        else
        {
            if (UserData.Inst.userStuff.bgmOn) m_audioBgm.Play();
            if (UserData.Inst.userStuff.sfxOn)
            {
                for (int i = 0; i < m_audioSfx.Count; ++i)
                {
                    if (m_audioSfx[i].loop)
                    {
                        m_audioSfx[i].UnPause();
                    }
                }
            }
        }
    }

    public void SetEnableBgm(bool enable)
    {
        if (enable)
        {
            m_audioBgm.Play();
        }
        else
        {
            m_audioBgm.Stop();
        }
    }

    /// <summary>
    /// Enabling does nothing here because PlaySfx checks sfxOn itself; disabling stops every effect
    /// source and resets the search start to 0.
    /// </summary>
    public void SetEnableSfx(bool enable)
    {
        if (!enable)
        {
            for (int i = 0; i < m_audioSfx.Count; ++i)
            {
                m_audioSfx[i].Stop();
            }
            m_audioSfxIdx = 0;
        }
    }

    /***********************************
                Block Hit Sound
    ***********************************/

    public void PlaySoundBlockHit()
    {
		float curTime = RealTime.time;
		
		// Hits within checkIgnoreTime of the last played hit are dropped without moving
		// lastPlayTime. With 0.05, a last hit at 10.00 and new hits at 10.03 and 10.06, the first
		// is dropped and the second plays.
		if( curTime - m_hitOption.lastPlayTime <= m_hitOption.checkIgnoreTime )
		{
			return;
		}


        m_hitOption.lastPlayTime = curTime;

		PlayAudioClipHit(m_blockHit[(int)m_hitOption.checkType]);
	}
	void PlayAudioClipHit(AudioClip clip)
    {
		// Volume drops by checkVolumePercent per full group of overlapping hits, floored at
		// checkVolumeMin. With a group of 4, 10 percent and 9 playing: 9/4 = 2 groups, 100 - 20 =
		// 80, so 0.8. With checkHitPlayingCount 0, the last volume is kept.
		if( m_hitOption.checkHitPlayingCount > 0 )
		{
			int periodCount = 0;
			if( m_hitOption.playingCount >= m_hitOption.checkHitPlayingCount )
			{
				periodCount = m_hitOption.playingCount / m_hitOption.checkHitPlayingCount;
			}
			float checkVol = (100f-1f*m_hitOption.checkVolumePercent*periodCount)/100f;
			float targetValue = Mathf.Max( m_hitOption.checkVolumeMin, checkVol );
			
			if( targetValue != m_hitOption.volume )
			{
				m_hitOption.volume = targetValue;
			}
		}

        // Hit slots are reused in strict rotation with no idle check, so once the pool wraps the
        // oldest hit is cut off.
        m_audioHit[m_audioHitIdx].Stop();
        m_audioHit[m_audioHitIdx].clip = clip;
        m_audioHit[m_audioHitIdx].volume = m_hitOption.volume;
        m_audioHit[m_audioHitIdx].Play();

		m_hitOption.playingCount++;
		hitOption.volumeSum += m_hitOption.volume;
        // The same volume goes to the end callback, so volumeSum later subtracts exactly what was
        // added here.
        m_audioHitCallback[m_audioHitIdx].SetCallback(clip.length, m_hitOption.volume, OnCallbackHitSoundEnd);

        m_audioHitIdx++;
        if (m_audioHitIdx >= m_audioHit.Count)
        {
            m_audioHitIdx = 0;
        }
    }

    /// <summary>
    /// Static so it can be handed to WaitAndCallback as a plain delegate; it reaches the counters
    /// through Inst.
    /// </summary>
    public static void OnCallbackHitSoundEnd(float volume)
	{
		Inst.hitOption.playingCount--;
		Inst.hitOption.volumeSum -= volume;
	}

    /// <summary>
    /// Reads the stored flag directly, and a default of 1 means on when nothing is saved; unlike
    /// PlaySfx it skips the maxCount and idle-source checks.
    /// </summary>
    public void PlaySfxLogo()
	{
		bool on = SecurityPlayerPrefs.GetInt("StuffSfxOn", 1) == 1;
		if( on )
		{
	        m_audioSfx[m_audioSfxIdx].Stop();
	        m_audioSfx[m_audioSfxIdx].clip = m_audioLogo;
	        m_audioSfx[m_audioSfxIdx].volume = m_volumnLogo;
	        m_audioSfx[m_audioSfxIdx].loop = false;
	        m_audioSfx[m_audioSfxIdx].Play();
			
	        m_audioSfxIdx++;
		}
	}

    /// <summary>
    /// Mutes BGM and the effect pool only; block-hit sources are left unchanged.
    /// </summary>
    public void SetMute(bool mute)
    {
        m_audioBgm.mute = mute;
        for (int i = 0; i < m_audioSfx.Count; ++i)
        {
            m_audioSfx[i].mute = mute;
        }
    }
}
