using UnityEngine;
using System.Collections;

/// <summary>
/// A shot that flies between two points. One tween moves it, a second tween adds a sideways bend,
/// and a fireball particle rides along.
/// </summary>
public class Energy : MonoBehaviour {

    public GameObject m_parentEffect = null;
    public TweenPosition m_goTweenMove = null;
    public TweenPosition m_goTweenCurve = null;

    private Transform m_tweenMove = null; // 이동 보간은 실행하므로 캐싱해둔다.
    private Transform m_tweenCurve = null; // 커브 보간은 실행하므로 캐싱해둔다.

    private bool m_isPlaying = false;
    private EffectParticle m_effectFireBall = null;

    public bool isPlaying {
        get { return m_isPlaying; }
    }

	void Awake () {
        m_tweenMove = m_goTweenMove.transform;
        m_tweenCurve = m_goTweenCurve.transform;
	}

    /// <summary>
    /// Hiding the object also ends the coroutine, so the fireball is stopped and the flag is
    /// cleared here.
    /// </summary>
    void OnDisable() {
        if(m_effectFireBall != null) {
            m_effectFireBall.Stop();
            m_effectFireBall.gameObject.SetActive(false);
        }

        m_isPlaying = false;
    }

    /// <summary>
    /// The fireball is loaded only on the first call. Later calls just hide the object again.
    /// </summary>
    public void Init(BlockList blockList) {
        if(m_effectFireBall == null) {
            Const.Inst.LoadEffect(Const.EffectType.SkillAttackedBlockEnergy, m_parentEffect, blockList.effectDepth, out m_effectFireBall);
        }

        gameObject.SetActive(false);
    }

    //----------------------------------------------------------------------------
    //----------------------------------------------------------------------------
    public void Play(Vector3 from, Vector3 to, int blockPosX) {
        gameObject.SetActive(true);
        StartCoroutine(CoPlay(from, to, blockPosX));
    }

    /// <summary>
    /// x is the column of the target block on the 7-wide board.
    /// </summary>
    IEnumerator CoPlay(Vector3 from, Vector3 to, int x) {
        if(m_effectFireBall != null) {
            m_isPlaying = true;

            // TweenPosition 면 모장상 보간 대상이 root 라서 상대값 인데 어떻게 코드로 절대값 만드는지 모르겠다.
            // root 를 parent 가 되도록 EffectUIParentRoot 클래스를 상속한 Energy 클래스에서
            // 수정하기에는 Energy.prefab 에 RectTrnasform 이 설정되어 있어서 설정값을 유지하지 못한다. 
            // 그래서 어쩔수 없이 보간 컴포넌트를 끄고 수변조절후 다시 켤 수 밖에 없다.
            //
            // 그리고 다시 켜서 보간 1회 실행하려면 TweenPosition.isActive = false 처리해야 한다.
            // TweenPosition.from 을 한프레임 넘어서 재설정할 시 이전 아이템의 좌표값을 Start() 에서 회수하여 적용한다. 

            m_goTweenMove.from = from;
            m_goTweenMove.to = to;
            m_goTweenMove.enabled = true;
            // Resetting after setting from and to makes the move restart at the new from point
            // instead of continuing the old run.
            m_goTweenMove.ResetToBeginning();

            m_goTweenCurve.from = Vector3.zero;

            // Columns 0 to 2 bend by +2, columns 4 to 6 bend by -2, and the middle column 3 flies
            // straight.
            float width = 2f;
            if(x > 3) width *= (-1);
            else if(x == 3) width = 0;
            m_goTweenCurve.to = new Vector3(width, 0, 0);
            m_goTweenCurve.enabled = true;
            m_goTweenCurve.ResetToBeginning();


            m_effectFireBall.gameObject.SetActive(true);
            m_effectFireBall.Play();

            // Only the move tween's duration is awaited. The object is hidden right after, which
            // cuts off anything still playing.
            yield return new WaitForSeconds(m_goTweenMove.duration);

            // 이팩트까지 끝나는 시간을 적어야하나 duration 이 짧아서 그냥 끔.
            gameObject.SetActive(false);
        } else {
            // Without a loaded fireball nothing plays and isPlaying stays false.
            Debug.LogError(string.Format("[Enegy] m_effectFireBall did not loaded."));
        }
    }
}
