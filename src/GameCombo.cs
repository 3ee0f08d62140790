/*
 * Shows the combo counter: SetCombo picks a size, colour and offset band from the count and
 * updates the label, then advances a small state machine that opens, holds and closes the counter
 * tween. Update moves to the next state once the stored deadline passes, each state lasting its
 * StateDuration entry. A new combo during Start changes only the label, during Continue extends
 * the hold and replays the count bounce, and during End reopens the counter from its current scale
 * with a shortened duration. Every state step is skipped when no combo tween is assigned.
 */
using UnityEngine;

/// <summary>
/// One band of the combo display: the lowest count it covers, the scale to apply and the label
/// offset.
/// </summary>
public class ComboStep {

    public int count;
    public float scale;
    public Vector3 pos;

    public ComboStep(int _count, float _scale, Vector3 _pos) {
        count = _count;
        scale = _scale;
        pos = _pos;
    }
}

public class GameCombo : MonoBehaviour {

    public UIComboPivotCenter m_comboPivot = null;
    public UIImageLabel m_goImageLabel = null;
    public GameObject m_goImageCharParent = null;
    public TweenController m_goTweenCombo = null;
    public TweenScale m_goTweenComboStart = null;
    public TweenScale m_goTweenComboCount = null;

    // 순서대로 0 ~ 3, 4 ~ 10, 11 ~ 20, 21 ~ 30, 31 ~ 
    private ComboStep[] m_comboStep = new ComboStep[] {
        new ComboStep(0, 1.0f, new Vector3(0f, 0f, 0f)),
        new ComboStep(4, 1.0f, new Vector3(0f, 0f, 0f)),
        new ComboStep(11, 1.1f, new Vector3(0f, 8f, 0f)),
        new ComboStep(21, 1.3f, new Vector3(0f, 12f, 0f)),
        new ComboStep(31, 1.6f, new Vector3(0f, 14f, 0f)),
    };

    /// <summary>
    /// Start, Continue and End index StateDuration, so their order must match that array; None is
    /// -1 and falls outside it.
    /// </summary>
    private enum State { None = -1, Start, Continue, End, Max, }

    private State m_state = State.None;
    /// <summary>
    /// Time.time at which Update advances the state; 0 means idle.
    /// </summary>
    private float m_nextStateTime = 0f;

    // +++++++++++++++++++++++++
    private float m_comboStartInitScaleToX = 1f;
    private float m_comboStartInitDuration = 0;
    private float m_comboStartInitScaleFromX = 0;
    // +++++++++++++++++++++++++

    static float[] StateDuration = new float[] {
        0.5f, // Start, TweenScale. 이동후 시간
        1.0f, // Continue
        0.4f, // End, TweenScale.  이동후 시간
    };

    void Awake() {

        // SetCombo indexes both this table and the colour table with the same band index, so their
        // lengths have to agree.
        if(m_comboStep.Length != ColorManager.Inst.comboStepColor.Length) {
            Debug.LogError(string.Format("[GameCombo] Error m_comboStep.Length != ComboStepScale.Length {0}/{1}", m_comboStep.Length, ColorManager.Inst.comboStepColor.Length));
        }

        if(m_goTweenCombo != null) {
            // Remembers the start tween's designed duration and x range, since UpdateComboState
            // overwrites from and duration at runtime.
            m_comboStartInitDuration = m_goTweenComboStart.duration;
            m_comboStartInitScaleFromX = m_goTweenComboStart.from.x;
            m_comboStartInitScaleToX = m_goTweenComboStart.to.x;
        }
    }

    void Update() {
        if(m_goTweenCombo != null && m_nextStateTime != 0 && Time.time > m_nextStateTime) {
            SetNextState();
        }
    }

    void SetNextState() {
        if(m_goTweenCombo == null) return;

        switch(m_state) {
            case State.Start: { SetState(State.Continue); break; }
            case State.Continue: { SetState(State.End); break; }
            case State.End: { Reset(); break; }
            default: Debug.LogError("[GameCombo] Invaild State : " + m_state); Reset(); break;
        }
    }

    void SetState(State state) {
        if(m_goTweenCombo == null) return;

        m_state = state;
        m_nextStateTime = Time.time + StateDuration[(int)m_state];

        switch(m_state) {
            case State.Start: { m_goTweenCombo.PlayTweenOpenAnim(); break; }
            case State.Continue: { 
                break; }
            case State.End: { 
                m_goTweenCombo.PlayTweenCloseAnim();
                break; }
            default: Debug.LogError("[GameCombo] Invaild State : " + m_state); Reset(); break;
        }
    }

    void Reset() {
        m_state = State.None;
        m_nextStateTime = 0;
    }

    public void SetCombo(int combo) {

        // scale, color, pos 세팅
        int index = 0;
            
        // Picks the last band whose threshold is at or below combo, e.g. 15 stops at the 21 band
        // and uses index 2 (scale 1.1); negative counts stay at index 0.
        for(int i = 0; i < m_comboStep.Length; ++i) {
            if(combo < m_comboStep[i].count) break;
            index = i;
        }

        m_comboPivot.UpdateScale(m_comboStep[index].scale);
        m_comboPivot.UpdateColor(ColorManager.Inst.comboStepColor[index]);

        // noeff 도 색 맞게 보정
        m_goImageLabel.SetColor(ColorManager.Inst.comboStepColor[index], Color.white, Color.white);

        // 텍스트 갱신
        m_goImageLabel.SetText(combo.ToString());

        m_goImageCharParent.transform.localPosition = m_comboStep[index].pos;


        
        UpdateComboState(combo);
    }

    void UpdateComboState(int combo) {
        if(m_goTweenCombo == null) return;

        switch(m_state) {
            case State.None: {
                    // 모두가 닫히지 않았다면 시간이 부족해서 콤보시간 단축 처리함. 그래서 시작할 때는 다시 초기화
                    m_goTweenComboStart.from = Vector2.zero;
                    m_goTweenComboStart.duration = m_comboStartInitDuration;
                    SetState(State.Start); 
                    break; }
            case State.Start: { break; }                // Start 일때는 진행하고있는 시간에 마지막 숫자 보여주고 넘어간다.
            case State.Continue: {
                    // Stays in Continue but pushes the deadline a full 1.0 s past now, so a steady
                    // stream of combos keeps the counter open.
                    m_state = State.Continue;
                    m_nextStateTime = Time.time + StateDuration[(int)m_state];

                    m_goTweenComboCount.enabled = true;
                    m_goTweenComboCount.ResetToBeginning();

                    break; }
            case State.End: { 
                    // 보간 종료된 지점에서 시작. 종료 보간이 바로 적용되지 않도록 ToAnimation 보간처럼 from, to 재설정한다.
                    Vector3 nowScale = m_goTweenComboStart.transform.localScale;
                    m_goTweenComboStart.from = nowScale;


                    // 오동작이엿던 시간 보정식. 70% 에서 다시 70% 흔드려면 0.7f * duration 을 해주어야함.

                    // 양으로 출력되게 한다.
                    if(m_comboStartInitScaleToX - m_comboStartInitScaleFromX > 0) {

                        // State.Start 는 Shake 라서 Start 에서의 값 범위를 조정한다.
                        // 원래값  from_b->to_b  /  현재값  from_s->to_s. 현재값 수정식 = (from_s)->(from_s+x). 점화식 from_s = (from_b) + ( (to_b - from_b) * x ) 
                        // x에 대한 계산식 (from_s - from_b) / (to_b - from_b) = x 
                        float x = (nowScale.x - m_comboStartInitScaleFromX) / (m_comboStartInitScaleToX - m_comboStartInitScaleFromX);

                        // Remaining fraction of the designed duration, e.g. from 0.5 to 1.0 over
                        // 0.5 s with the current scale at 0.8 gives x = 0.6 and 0.2 s; results
                        // outside 0 to the full duration are clamped.
                        float duration_fixed = m_comboStartInitDuration * (1 - x);

                        if(duration_fixed < 0) {
                            Debug.LogError(string.Format("[GameCombo] State.End To State.Start duration : {0:f2}", duration_fixed));
                            duration_fixed = 0;
                        } else if(duration_fixed > m_comboStartInitDuration) {
                            Debug.LogError(string.Format("[GameCombo] State.End To State.Start duration : {0:f2}", duration_fixed));
                            duration_fixed = m_comboStartInitDuration;
                        }

                        m_goTweenComboStart.duration = duration_fixed;
                    }

                    // SetState(Start) replays the open tween from nowScale and resets the deadline
                    // to 0.5 s from now.
                    SetState(State.Start);
                    break; 
                }
            default: Debug.LogError("[GameCombo] Invaild State : " + m_state); break;
        }
    }
}
