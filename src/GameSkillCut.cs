/*
 * Shows or hides the text object and then starts the opening tween.
 */
using UnityEngine;
public class GameSkillCut : MonoBehaviour {
	public GameObject m_goTextUI;
	public TweenController m_goTweenAni;
	public 
	GameSkillCut() {}
	public void Init(bool showTextUI) {
		m_goTextUI.SetActive(showTextUI);
		m_goTweenAni.PlayTweenOpenAnim();
	}
}
