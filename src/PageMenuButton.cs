/*
 * A single lobby page button that asks LobbyStage to switch to its own page when clicked. It swaps
 * its icons, turns its button on or off, or shows a highlight effect when PageMenu tells it to.
 */
using UnityEngine;

public class PageMenuButton : MonoBehaviour
{
	public LobbyStage.Page m_page;
	public GameObject m_goIconEnable;
	public GameObject m_goIconDisable;
	public UIButton m_goBtDisable;
	public GameObject m_goEffect;
	public TweenController[] m_goTweenEffect;
	public GameObject[] m_goIconNew;
	bool m_selected = false;
	
	void Awake()
	{
		m_selected = false;
	}
	
	public void OnClicked()
	{
		LobbyStage.Inst.SetPage( m_page, true );
	}
	
	/// <summary>
	/// Selection only swaps the visible icon; whether the button can be clicked is set by
	/// SetEnable.
	/// </summary>
	public void SetSelected( bool selected )
	{
		m_selected = selected;
		m_goIconEnable.SetActive( m_selected );
		m_goIconDisable.SetActive( !m_selected );
	}

	public void SetEnable( bool enable )
	{
		m_goBtDisable.isEnabled = enable;
	}

	public void SetShowEffect( bool show )
	{
		m_goEffect.SetActive( show );

		for( int i = 0; i < m_goTweenEffect.Length; i++ ) {
			m_goTweenEffect[i].PlayTweenOpenAnim();
		}
	}

	void LateUpdate()
	{
		// Recomputed every frame, so the marks follow user data directly. During the tutorial, and
		// on pages other than Shop and Skill, they stay hidden.
		bool showNew = false;
		if( !UserData.Inst.dynamic.isTutorial ) {
			// The Shop button marks remaining card pack coins, and the Skill button
			// marks new skills.
			if( m_page == LobbyStage.Page.Shop ) {
				showNew = UserData.Inst.dynamic.cardPackCoinLeftCount > 0;
			} else if( m_page == LobbyStage.Page.Skill ) {
				showNew = UserData.Inst.userStuff.isNewSkill;
			}
		}

		for( int i = 0; i < m_goIconNew.Length; i++ )
			m_goIconNew[i].SetActive(showNew);
	}
}
