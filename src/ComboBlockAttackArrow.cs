using UnityEngine;

/// <summary>
/// The arrow that carries a combo attack from one board to another (GameSlotOther pools three per
/// board). It flies from 'from' to 'to' (local positions under the board's combo effect parent)
/// in duration seconds; on arrival the target board takes attackCount attacked blocks of the
/// attack sendIdx. isMirror marks the arrow a mirror skill sends back.
/// </summary>
public class ComboBlockAttackArrow : MonoBehaviour
{
	public UILabel m_labelCount;
	/// <summary>
	/// One object per combo gauge step (the arrow grows with the attack); may be empty.
	/// </summary>
	public GameObject[] m_goGaugeStep;

	private GameSlot m_fromSlot = null;
	private GameSlot m_toSlot = null;
	private Vector3 m_from = Vector3.zero;
	private Vector3 m_to = Vector3.zero;
	private float m_duration = 0;
	private float m_startTime = 0;
	private int m_sendIdx = 0;
	private int m_attackCount = 0;
	private int m_gaugeStep = 0;
	private bool m_isMirror = false;
	private bool m_isPlaying = false;

	public bool isPlaying
	{
		get { return m_isPlaying; }
	}

	public GameSlot fromSlot
	{
		get { return m_fromSlot; }
	}

	public GameSlot toSlot
	{
		get { return m_toSlot; }
	}

	public int sendIdx
	{
		get { return m_sendIdx; }
	}

	public int attackCount
	{
		get { return m_attackCount; }
	}

	public bool isMirror
	{
		get { return m_isMirror; }
	}

	public void Init(GameSlot fromSlot, GameSlot toSlot, Vector3 from, Vector3 to, float duration, int sendIdx, int attackCount, int gaugeStep, bool isMirror)
	{
		m_fromSlot = fromSlot;
		m_toSlot = toSlot;
		m_from = from;
		m_to = to;
		m_duration = duration;
		m_sendIdx = sendIdx;
		m_attackCount = attackCount;
		m_gaugeStep = gaugeStep;
		m_isMirror = isMirror;
		m_startTime = Time.time;
		m_isPlaying = true;

		transform.localPosition = from;
		if (m_labelCount != null) {
			m_labelCount.text = attackCount > 0 ? attackCount.ToString() : "";
		}
		if (m_goGaugeStep != null) {
			for (int i = 0; i < m_goGaugeStep.Length; i++) {
				m_goGaugeStep[i].SetActive(i == gaugeStep);
			}
		}
	}

	void Update()
	{
		if (!m_isPlaying) {
			return;
		}

		float rate = m_duration > 0 ? (Time.time - m_startTime) / m_duration : 1.0f;
		transform.localPosition = Vector3.Lerp(m_from, m_to, Mathf.Clamp01(rate));
		if (rate >= 1.0f) {
			Arrive();
		}
	}

	void OnDisable()
	{
		// A board hidden mid-flight drops the arrow; nothing waits on it any more.
		m_isPlaying = false;
	}

	private void Arrive()
	{
		m_isPlaying = false;
		if (m_attackCount > 0 && m_toSlot != null && m_toSlot.isPlaying) {
			m_toSlot.AddAttackedBlock(m_fromSlot.slotIdx, m_sendIdx, m_attackCount);
		}
		gameObject.SetActive(false);
	}
}
