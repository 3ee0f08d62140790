/*
 * Restarts every tween's open animation on Play and stamps the start time; each frame after that,
 * every particle not yet playing gets the elapsed seconds so it can decide when to fire. Disabling
 * zeroes the stamp and resets the particles, which halts that check.
 */
using UnityEngine;

public class EffectUI : MonoBehaviour {

    public TweenController[] m_goTween;
    public EffectUIParticle[] m_goEffect;
    
    private float m_playTime = 0; // 0보다 크면 플레이

    void OnDisable() {
        Reset();
    }

    void Reset() {
        m_playTime = 0;
        for(int i=0;i<m_goEffect.Length;i++) {
            m_goEffect[i].Reset();
        }
    }

    public void Play() {
        Reset();
        m_playTime = Time.time;

        // 재생
        for(int i=0;i<m_goTween.Length;i++) {
            m_goTween[i].PlayTweenOpenAnim();
        }
		
        CheckAndPlayEffect();
    }

    void Update() {
        CheckAndPlayEffect();
    }

    void CheckAndPlayEffect() {
        if(m_playTime > 0) {
            float t = Time.time - m_playTime;
            for(int i=0;i<m_goEffect.Length;i++) {
                if(!m_goEffect[i].isPlay) {
                    m_goEffect[i].CheckAndPlay(t);
                }
            }
        }
    }

    //조이스틱 선택가능시간을 위해서 필요 
    public float GetPlayingTime()
    {
        float playingTime = 0;
        for (int i = 0; i < m_goTween.Length; i++)
        {
            // The longest open-animation time wins, e.g. tweens of 0.3 and 0.5 seconds give 0.5;
            // with no tweens the result is 0.
            playingTime = Mathf.Max(playingTime, m_goTween[i].GetPlayingTimeOpenAnim());
        }
        return playingTime;
    }
}
