using UnityEngine;

/// <summary>
/// The row of waiting attacked blocks above a board: one icon per incoming block (as many as there
/// are icons) and the full count on the label.
/// </summary>
public class AttackedBlockList : MonoBehaviour
{
	public GameObject[] m_goBlock;
	public UILabel m_goCount;

	int m_currCount = 0;

	public int currCount { get { return m_currCount; } }

	/// <summary>
	/// A negative count is shown as 0. The label is hidden while nothing is waiting.
	/// </summary>
	public void SetAttackedBlockCount(int count)
	{
		m_currCount = Mathf.Max(0, count);

		for (int i = 0; i < m_goBlock.Length; ++i)
		{
			m_goBlock[i].SetActive(i < m_currCount);
		}

		m_goCount.gameObject.SetActive(m_currCount > 0);
		m_goCount.text = m_currCount.ToString();
	}
}
