/*
 * Restarts the tutorial lose animation from its first frame each time the popup is initialized.
 */
using UnityEngine;

public class TutorialGameLosePopup : Popup
{
	public Animator m_goAni;

	public override void Init(int panelDepth, PopupParam param)
	{
		base.Init(panelDepth, param);

		m_goAni.Play("Ani_popup_tutorial_gameover", -1, 0);
	}
}
