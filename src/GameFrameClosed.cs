/*
 * Switches a frame's child objects on and off: Init shows either the empty marker or only the rank
 * object that matches a rank, and SetFrameTeam picks the ally or enemy background.
 */
using UnityEngine;
public class GameFrameClosed : MonoBehaviour {
	public GameObject m_goBg;
	public GameObject m_goBgEnemy;

	public GameObject m_goEmpty;
	public GameObject[] m_goRank;

	public
	GameFrameClosed() {}
	public void Init(bool isEmpty, int rank) {
		if (isEmpty) {
			m_goEmpty.SetActive(true);
			for (int i = 0; i < m_goRank.Length; ++i) {
				m_goRank[i].SetActive(false);
			}
			return;
		}
		else {
			m_goEmpty.SetActive(false);
			for (int i = 0; i < m_goRank.Length; ++i) {
				// Ranks are 1-based, so rank 1 lights index 0, and a rank outside 1..Length shows
				// no rank object.
				int curRank = i + 1;
				m_goRank[i].SetActive(curRank == rank);
			}
		}
	}
	public void SetFrameTeam(bool isMyTeam) {
		m_goBg.SetActive(isMyTeam == true);
		m_goBgEnemy.SetActive(!isMyTeam);
	}
}
