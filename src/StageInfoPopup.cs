/*
 * Shows a stage before play: its display number, earned stars and points, and the skill cards in
 * the user's slots. Skills locked in stage mode get a locked marker. Init looks up the stage table
 * by the csv key; the card objects are built on first use and refreshed on every Init. Play starts
 * the stage by its csv key, and Skill Change opens the skill page.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageInfoParam : PopupParam
{
	int m_stageNum;	// csv key
	int m_stageNo;	// 스테이지 표시 번호
	int m_gamePoint;
	int m_starCount;

	public StageInfoParam(PopupManager.PopupType popupType, int stageNum, int stageNo, int gamePoint, int starCount, Popup.Callback func = null) : base(popupType, func)
	{
		m_stageNum = stageNum;
		m_stageNo = stageNo;
		m_gamePoint = gamePoint;
		m_starCount = starCount;
	}

	public int stageNum { get { return m_stageNum; } }
	public int stageNo { get { return m_stageNo; } }
	public int gamePoint { get { return m_gamePoint; } }
	public int starCount { get { return m_starCount; } }
}

public class StageInfoPopup : GameEndPopup
{
	public UILabel m_goStageNum;
	public GameObject[] m_goStar;
	public UILabel m_goGamePoint;
	protected StageInfoParam m_param;
	protected CSVStageTable m_csv;

	public GameObject m_parentSkillCard;
	public GameObject m_prefabSkillCard;
	public UIGrid m_goGridSkillCard;
	public GameObject[] m_goSkillLocked;
	List<SkillCard> m_skillCard = new List<SkillCard>();

	public override void Awake()
	{
		base.Awake();

		// The slot loops below use Const.SkillSlotMax, so the locked markers must match.
		if (m_goSkillLocked.Length != Const.SkillSlotMax)
		{
			Debug.LogError(string.Format("[StageInfoPopup] Error m_goSkillLocked.Length != Const.SkillSlotMax {0}/{1}",
				m_goSkillLocked.Length, Const.SkillSlotMax));
		}
	}

	public override void Init(int panelDepth, PopupParam param)
	{
		base.Init(panelDepth, param);
		// The result is reset to -1 on every open.
		m_return = -1;
		m_param = param as StageInfoParam;
		m_goStageNum.SetParam(m_param.stageNo);

		if (CSVManager.Inst.stageTable.TryGetValue(m_param.stageNum, out m_csv) == false)
		{
			Debug.LogError("[GameWinPopup] Invalid CSVStageTable key : " + m_param.stageNum);
			// If the table entry is missing, the stars, points and cards keep whatever the
			// previous Init left.
			return;
		}

		for (int i = 0; i < m_goStar.Length; ++i)
		{
			// Example: a starCount of 2 with three stars shows the first two.
			m_goStar[i].SetActive(i < m_param.starCount);
		}

		m_goGamePoint.SetParam(m_param.gamePoint);

		InitSkillList();
	}

	void InitSkillList()
	{
		// Built once; later opens reuse the same cards, so the grid is repositioned only here.
		if (m_skillCard.Count == 0)
		{
			for (int i = 0; i < Const.SkillSlotMax; ++i)
			{
				GameObject go = NGUITools.AddChild(m_parentSkillCard, m_prefabSkillCard);
				NGUITools.SetLayer(go, m_parentSkillCard.layer);
				SkillCard sc = go.GetComponent<SkillCard>();
				m_skillCard.Add(sc);
			}

			m_goGridSkillCard.Reposition();
		}

		// skill slot init
		for (int i = 0; i < Const.SkillSlotMax; ++i)
		{
			SkillData sd = UserData.Inst.GetSkillSlotSkillData(i);
			// An empty slot shows no card.
			m_skillCard[i].gameObject.SetActive(sd != null);
			if (sd == null)
			{
				m_goSkillLocked[i].SetActive(false);
				continue;
			}

			bool isLocked = sd.csv.isLockedInStageMode;

			// The card gets !isLocked as its third argument, and the locked marker shows when the
			// skill is locked in stage mode.
			m_skillCard[i].Init(sd, SkillCard.State.GameSkillSlot, !isLocked, false, 1, sd.csv.iconAtlasIdx);
			m_goSkillLocked[i].SetActive(isLocked);
		}
	}

	public void OnClickedClose()
	{
		ClosePopup();
	}

	public void OnClickedPlay()
	{
		// Cleared so the stage does not start with the AI flag a training match may have set.
		GameStage.Inst.isPVPAI = false;

		// start sfx
		SoundManager.Inst.PlaySfx(Const.SoundType.GameStart);

		// This uses the csv key, not the display number.
		LobbyStage.Inst.DoPlayStage(m_param.stageNum);
		ClosePopup();
	}

	public void OnClickedSkillChange()
	{
		LobbyStage.Inst.SetPage(LobbyStage.Page.Skill, true);
		ClosePopup();
	}
}
