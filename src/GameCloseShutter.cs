/*
 * Drives the end-of-round shutter for one player slot. Init picks which of two particle effects to
 * use and which frame to show, then resets to None; callers then move it through SetState, where
 * Empty shows a plain panel and Rank, Win or Lose set the label and start a coroutine. That
 * coroutine hides everything, waits, slides the rank panel in with a sound, starts the chosen
 * effect partway through, and clears isPlaying once the open animation's time has passed.
 * closeTime records when the last Rank, Win or Lose state was entered.
 */
using UnityEngine;
using System.Collections;

public class GameCloseShutter : MonoBehaviour {

    public GameObject m_goEmpty = null;

    public GameObject m_goRank = null;
    public UISprite m_goRankNum = null;
    public UISprite m_goWin = null;
    public UISprite m_goLose = null;

    public GameObject m_goFrameFFAorMyTeam = null;
    public GameObject m_goFrameTeamEnemy = null;

    public TweenController m_goTweenAni = null;

    private bool m_isPlaying = false;

    public EffectParticle m_goEffectMySelf = null;
    public EffectParticle m_goEffectOther = null;
    private EffectParticle m_currEffect = null;

    private float m_closeTime = 0;

    // -1 은 Invalid, 0 은 plus effect 처리용(현재 연출 끝나면 다시 state 세팅 하도록 미리 세팅해둔다.)
    public enum ShutterState { Invalid = -1, None = 0, Empty, Rank, Win, Lose }
    private ShutterState m_state = ShutterState.Invalid;

    /// <summary>
    /// Sprite-name keys for ranks 1 to 4, looked up through localization in SetRankNum.
    /// </summary>
    private string[] RankSpriteNameKey = new string[] {
        Const.StringKey(803),
        Const.StringKey(804),
        Const.StringKey(805),
        Const.StringKey(806),
    };

    public bool isPlaying {
        get { return m_isPlaying; }
    }

    public ShutterState state {
        get { return m_state; }
    }

    public float closeTime {
        get { return m_closeTime; }
    }

    void OnDisable() {
        m_isPlaying = false;
        SetState(ShutterState.None);
    }

    // 둘 중 1개만 표시함. 자신은 All 이 되느 경우가 없음.
    public void Init(bool isMySelf, bool isFFAMyTeam) {
        m_goEffectMySelf.Stop();
        m_goEffectMySelf.gameObject.SetActive(false);

        m_goEffectOther.Stop();
        m_goEffectOther.gameObject.SetActive(false);

        m_currEffect = isMySelf ? m_goEffectMySelf : m_goEffectOther;

        m_goFrameFFAorMyTeam.SetActive(isFFAMyTeam);
        m_goFrameTeamEnemy.SetActive(!isFFAMyTeam);

        m_isPlaying = false;
        SetState(ShutterState.None);
    }

    // 외부에서 적용. None, Empty, Rank, Win, Lose 상태 지원
    public void SetState(ShutterState state, int rank=0) {
        // Labels are refreshed before the same-state check, so calling Rank twice with a new rank
        // still swaps the number sprite even though nothing else below runs.
        if(state == ShutterState.Rank) {
            SetRankNum(rank);
        } else
        if(state == ShutterState.Win || state == ShutterState.Lose) {
            SetWinLose(state == ShutterState.Win);
        }

        if(m_state == state) return; // 기존 명령과 동일한 상태이면 하지 않음.
        m_state = state;

        switch(m_state) {
            case ShutterState.None:
                m_goEmpty.SetActive(false);
                m_goRank.SetActive(false);
                m_closeTime = 0;
                break;
            case ShutterState.Empty:
                m_goEmpty.SetActive(true);
                m_goRank.SetActive(false);
                m_closeTime = 0;
                break;
            case ShutterState.Rank:
            case ShutterState.Win:
            case ShutterState.Lose: {
                m_closeTime = Time.time;

                // A coroutine already running is not restarted; it reveals whichever label was set
                // last, since labels are set before this point.
                if(!m_isPlaying) {
                    StartCoroutine("CoUpdateAni"); // Rank || Win || Lose
                }
                break;
            }
        }
    }

    private void SetRankNum(int rank) {
        m_goRankNum.gameObject.SetActive(true);
        m_goWin.gameObject.SetActive(false);
        m_goLose.gameObject.SetActive(false);

        // Ranks are 1-based: rank 1 reads key index 0, and a rank of 0 or above 4 leaves the
        // previous sprite name in place.
        int index = rank - 1;
        if(index >= 0 && index <= RankSpriteNameKey.Length - 1) {
            m_goRankNum.spriteName = ExLocalization.Instance.GetString(RankSpriteNameKey[index]);
            m_goRankNum.MakePixelPerfect();
        }
    }

    private void SetWinLose(bool isWin) {
        m_goRankNum.gameObject.SetActive(false);
        m_goWin.gameObject.SetActive(isWin);
        m_goLose.gameObject.SetActive(!isWin);
    }

    //----------------------------------------------------------------------------
    //----------------------------------------------------------------------------
    IEnumerator CoUpdateAni() {
        m_isPlaying = true;

        m_goEmpty.SetActive(false);
        m_goRank.SetActive(false);

        if(m_currEffect != null) {
            m_currEffect.Stop();
            m_currEffect.gameObject.SetActive(false);
        }

        // Timeline: wait GameLoseCloseShutterWaitTime, show the panel and start its tween, wait
        // GameLoseCloseShutterEffectTime before starting the effect, then wait out the rest of the
        // tween time; e.g. a 1.0 s tween clears isPlaying 0.3 + 0.25 + 0.75 = 1.3 s after the
        // coroutine began.
        yield return new WaitForSeconds(GameValue.GameLoseCloseShutterWaitTime);

        m_goRank.SetActive(true);
        m_goTweenAni.PlayTweenOpenAnim();

        SoundManager.Inst.PlaySfx(Const.SoundType.GameEndShutter);
        float aniTime = m_goTweenAni.GetPlayingTimeOpenAnim();

        yield return new WaitForSeconds(GameValue.GameLoseCloseShutterEffectTime);

        if(m_currEffect != null) {
            m_currEffect.gameObject.SetActive(true);
            m_currEffect.Play();
        }

        yield return new WaitForSeconds(aniTime - GameValue.GameLoseCloseShutterEffectTime);

        m_isPlaying = false;
    }
}
