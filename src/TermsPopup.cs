/*
 * Collects agreement to two sets of terms before the user may go on. Clicks only toggle two flags,
 * and Update redraws the check marks and the enabled or disabled OK button from them every frame.
 * Agree stores both as accepted and saves locally, but only when both flags are set.
 */
using UnityEngine;

public class TermsPopup : Popup
{
	public GameObject m_goCheckedGame;
	public GameObject m_goCheckedUser;
	public GameObject m_goCheckedAll;
	public GameObject m_goOk;
	public GameObject m_goOkDisable;

	// terms state
	bool m_termsGame;
	bool m_termsUser;

	public override void Awake()
	{
		base.Awake();
		m_termsGame = false;
		m_termsUser = false;
		// Neither the back button nor a tap outside can close it, because OnClickedEmptySpace is
		// overridden to do nothing.
		m_isAndroidBackButtonClose = false;
	}

	public override void OnClickedEmptySpace()
	{
	}

	void Update()
	{
		m_goCheckedGame.SetActive(m_termsGame);
		m_goCheckedUser.SetActive(m_termsUser);
		m_goCheckedAll.SetActive(m_termsGame && m_termsUser);

		if(m_termsGame && m_termsUser)
		{
			m_goOk.SetActive(true);
			m_goOkDisable.SetActive(false);
		}
		else
		{
			m_goOk.SetActive(false);
			m_goOkDisable.SetActive(true);
		}
	}

	public void OnClickedGameChecked()
	{
		m_termsGame = !m_termsGame;
	}

	public void OnClickedGameShow()
	{
		Application.OpenURL("http://www.game-studio.example/terms_of_service.html");
	}

	public void OnClickedUserChecked()
	{
		m_termsUser = !m_termsUser;
	}

	public void OnClickedUserShow()
	{
		Application.OpenURL("http://www.game-studio.example/privacy_policy.html");
	}

	public void OnClickedAll()
	{
		// Clears both only when both are set; any other state sets both.
		if(m_termsGame && m_termsUser)
		{
			m_termsGame = false;
			m_termsUser = false;
		}
		else
		{
			m_termsGame = true;
			m_termsUser = true;
		}
	}

	public void OnClickedAgree()
	{
		if(m_termsGame && m_termsUser)
		{
			// success agree
			UserData.Inst.userStuff.termsGame = true;
			UserData.Inst.userStuff.termsUser = true;
			UserData.Inst.Save();

			ClosePopup();
		}
	}
}
