/*
 * Drives the lobby's row of page buttons, where the button at index i stands for the page whose
 * enum value is i. Init enables only the pages in LobbyStage.showPageList, then lets the tutorial
 * step override that. SetPage selects a button either at once or through a coroutine that waits
 * half the lobby transition and then calls SetPage again without one. Once the menu tween duration
 * has passed, Update marks the panel dirty. Entering the Skill or Tutorial page at the matching
 * tutorial step advances the step.
 */
using UnityEngine;
using System.Collections;

public class PageMenu : MonoBehaviour
{
	public PageMenuButton[] m_goButton;
	public UIPanel m_goPanel;
	/// <summary>
	/// Time at which Update marks the panel dirty; zero means nothing is pending.
	/// </summary>
	float m_setPageTime;
	LobbyStage.Page m_page = LobbyStage.Page.None;

	public void Init()
	{
		// Buttons are indexed by page value, so m_goButton needs at least PageIndex.Max entries.
		for( int i = 0; i < (int)LobbyPageList.PageIndex.Max; i++ ) {
			bool show = false;
			LobbyStage.Page page = (LobbyStage.Page)i;
			for( int j = 0; j < LobbyStage.showPageList.Count; j++ )
				if( page == LobbyStage.showPageList[j] ) show = true;

			m_goButton[i].SetEnable( show );
		}

		// Runs after the loop so the tutorial step can override the enables set above.
		InitTutorialUI();
	}
	void Update()
	{
		// Clearing the time makes this fire once per SetPage, not on every later frame.
		if( m_setPageTime > 0 && m_setPageTime < RealTime.time ) {
			if( m_goPanel ) m_goPanel.SetDirty();
			m_setPageTime = 0;
		}
	}

	public void SetPage( LobbyStage.Page page, bool showTransition )
	{
		// Choosing the current page again does nothing and starts no transition.
		if( m_page == page ) return;

		if( !showTransition ) {
			float time = CSVManager.Inst.GetSystemValue( CSVSystemValue.Key.LobbyMenuTweenDuration );
			m_setPageTime = RealTime.time + time;

			for( int i = 0; i < m_goButton.Length; i++ )
				m_goButton[i].SetSelected( i == (int)page );

			m_page = page;

			// Only these two steps advance here, and LobbyStage is then told of the new step.
			if( page == LobbyStage.Page.Skill && UserData.Inst.dynamic.tutorialStep == Const.TutorialStep.LobbyRewardOk_MoveSkill ) {
				UserData.Inst.dynamic.tutorialStep = Const.TutorialStep.LobbySkillLevelUp;
				LobbyStage.Inst.UpdateTutorialStep();
			} else if( page == LobbyStage.Page.Tutorial && UserData.Inst.dynamic.tutorialStep ==  Const.TutorialStep.LobbySkillLevelUpOk_MoveTutorial ) {
				UserData.Inst.dynamic.tutorialStep = Const.TutorialStep.GamePlay02;
				LobbyStage.Inst.UpdateTutorialStep();
			}
		} else {
			StartCoroutine( "CoShowPageTransition", page );
		}
	}

	IEnumerator CoShowPageTransition( LobbyStage.Page page )
	{
		if( m_page != LobbyStage.Page.None ) m_goButton[(int)m_page].SetSelected( false );

		// The button switches halfway through the lobby transition. m_page keeps the old page
		// (None before the first page, with no button to clear) until then.
		yield return new WaitForSeconds( LobbyStage.TransitionDuration / 2 );

		SetPage( page, false );
	}

	#region tutorial
	public void InitTutorialUI()
	{
		var curStep = UserData.Inst.dynamic.tutorialStep;
		switch( curStep ) {
		case Const.TutorialStep.GamePlay01:
		case Const.TutorialStep.LobbyRewardWait01:
		case Const.TutorialStep.LobbyRewardOk_NoticeMoveSkill:
		case Const.TutorialStep.LobbySkillLevelUp:
		case Const.TutorialStep.GamePlay02:
		case Const.TutorialStep.LobbyRewardWait02:
			{
				for( int i = 0; i < m_goButton.Length; i++ ) {
					m_goButton[i].SetSelected(false);
					m_goButton[i].SetEnable(false);
					m_goButton[i].SetShowEffect(false);
				}
			}
			break;

		case Const.TutorialStep.LobbyRewardOk_MoveSkill:
			{
				LobbyStage.Page showPage = LobbyStage.Page.Skill;

				for( int i = 0; i < m_goButton.Length; i++ ) {
					m_goButton[i].SetSelected(false);
					m_goButton[i].SetEnable(i == (int)showPage);
					m_goButton[i].SetShowEffect(i == (int)showPage);
				}
			}
			break;

		case Const.TutorialStep.LobbySkillLevelUpOk_MoveTutorial:
			{
				LobbyStage.Page showPage = LobbyStage.Page.Tutorial;

				for( int i = 0; i < m_goButton.Length; i++ ) {
					m_goButton[i].SetSelected(false);
					m_goButton[i].SetEnable(i == (int)showPage);
					m_goButton[i].SetShowEffect(i == (int)showPage);
				}
			}
			break;

		// In this step every button but Tutorial is enabled, whatever showPageList held.
		case Const.TutorialStep.Complete:
			{
				for( int i = 0; i < m_goButton.Length; i++) {
					// After the tutorial, the Tutorial button is hidden and all the others are
					// enabled.
					if( i == (int)LobbyStage.Page.Tutorial ) {
						m_goButton[i].gameObject.SetActive(false);
					} else {
						m_goButton[i].SetEnable(true);
						m_goButton[i].SetShowEffect(false);
					}
				}
			}
			break;

		default:
			Debug.LogError("[PageMenu] Invalid TutorialStep : " + curStep);
			break;
		}
	}
	
	public void UpdateTutorialStep()
	{
		InitTutorialUI();
	}
	#endregion
}
