using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The lobby: the page menu and the pages. Created hidden by the login stage, set up by
/// InitLobbyFromLogin when StageManager first shows it; StageManager fades in once
/// IsLoadingComplete answers true.
/// </summary>
public class LobbyStage : MonoBehaviour
{
	/// <summary>
	/// The six real pages are 0..5, in the order of the menu buttons and of
	/// LobbyPageList.PageIndex; None is no page.
	/// </summary>
	public enum Page
	{
		None = -1,
		Shop = 0,
		Skill,
		Stage,
		PVP,
		Ranking,
		Tutorial,
	}

	/// <summary>
	/// Time of a page change with transition; the menu button switches halfway.
	/// </summary>
	public const float TransitionDuration = 0.4f;

	/// <summary>
	/// Pages that get an enabled menu button.
	/// </summary>
	public static List<Page> showPageList = new List<Page>()
	{
		Page.Shop, Page.Skill, Page.Stage, Page.PVP, Page.Ranking, Page.Tutorial
	};

	public PageMenu m_pageMenu;
	public LobbyPageList m_pageList;

	Page m_page = Page.None;
	bool m_isLoadingComplete = false;

	/// <summary>
	/// The lobby of the current scene, held by StageManager (it may be inactive).
	/// </summary>
	public static LobbyStage Inst
	{
		get { return StageManager.Inst.lobbyStage; }
	}

	public LobbyPageList pageList
	{
		get { return m_pageList; }
	}

	/// <summary>
	/// Sets up the menu and the first page and plays the lobby BGM. Loading counts as complete
	/// after the pages' first frame and at least duration seconds.
	/// </summary>
	public void InitLobbyFromLogin(float duration)
	{
		m_isLoadingComplete = false;
		StartCoroutine("CoInitLobbyFromLogin", duration);
	}

	IEnumerator CoInitLobbyFromLogin(float duration)
	{
		float endTime = Time.time + duration;

		m_pageMenu.Init();
		// During the tutorial the lobby opens on its tutorial page, otherwise on the stages.
		SetPage(UserData.Inst.dynamic.isTutorial ? Page.Tutorial : Page.Stage, false);
		SoundManager.Inst.PlayBgm(Const.SoundType.BgmLobbyMain);

		yield return null;
		while (Time.time < endTime)
		{
			yield return null;
		}

		m_isLoadingComplete = true;
		Debug.Log("[LobbyStage] Loading complete, page : " + m_page);
	}

	public bool IsLoadingComplete()
	{
		return m_isLoadingComplete;
	}

	/// <summary>
	/// Selects the page in the menu and shows it; with transition the page switches halfway
	/// through TransitionDuration, as the menu button does.
	/// </summary>
	public void SetPage(Page page, bool showTransition)
	{
		if (page < Page.Shop || (int)page >= (int)LobbyPageList.PageIndex.Max)
		{
			Debug.LogError("[LobbyStage] Invalid Page : " + page);
			return;
		}
		if (m_page == page) return;

		// A hidden lobby (set from a match before it returns) cannot run the transition.
		bool transition = showTransition && gameObject.activeInHierarchy;

		m_page = page;
		m_pageMenu.SetPage(page, transition);

		StopCoroutine("CoShowPage");
		if (transition)
		{
			StartCoroutine("CoShowPage", page);
		}
		else
		{
			m_pageList.ShowPage((LobbyPageList.PageIndex)page);
		}
	}

	IEnumerator CoShowPage(Page page)
	{
		yield return new WaitForSeconds(TransitionDuration / 2);
		m_pageList.ShowPage((LobbyPageList.PageIndex)page);
	}

	/// <summary>
	/// The tutorial step changed: the menu redraws its tutorial state.
	/// </summary>
	public void UpdateTutorialStep()
	{
		m_pageMenu.UpdateTutorialStep();
	}

	/// <summary>
	/// Starts the stage from the stage info popup: the game stage is set up for stage play and
	/// StageManager changes to it (LoadStage runs there while it is still hidden).
	/// </summary>
	public void DoPlayStage(int stageNum)
	{
		Debug.Log("[LobbyStage] DoPlayStage : " + stageNum);
		GameStage.Inst.SetStageGame(stageNum);
		StageManager.Inst.ChangeStage(StageManager.StageType.Game);
	}
}
