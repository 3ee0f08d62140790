/*
 * Shows the stage lose result and saves user data once when the popup is disabled after an Init.
 * Init hides the stars and zeroes the points and coin; Replay records 1 as the result before
 * closing.
 */
using UnityEngine;

public class StageGameLoseParam : PopupParam
{
	int m_stageNum;	// csv key
	int m_stageNo;	// 스테이지 표시 번호

	public StageGameLoseParam(PopupManager.PopupType popupType, int stageNum, int stageNo, Popup.Callback func = null) : base(popupType, func)
	{
		m_stageNum = stageNum;
		m_stageNo = stageNo;
	}

	public int stageNum { get { return m_stageNum; } }
	public int stageNo { get { return m_stageNo; } }
}

public class StageGameLosePopup : Popup
{
	public UILabel m_goStageNum;
	public GameObject[] m_goStar;
	public UILabel m_goGamePoint;
	public UILabel m_goRewardCoin;

	StageGameLoseParam m_param;
	/// <summary>
	/// Stays true until Init, so a disable before any Init saves nothing; each Init arms exactly
	/// one save.
	/// </summary>
	bool m_isSaved = true;

	void SaveToServer()
	{
		if(m_isSaved == false)
		{
			m_isSaved = true;
			UserData.Inst.Save();
			UserData.Inst.SaveToServer();
		}
	}

	void OnDisable()
	{
		SaveToServer();
	}

	public override void Init(int panelDepth, PopupParam param)
	{
		base.Init(panelDepth, param);

		m_isSaved = false;
		m_param = param as StageGameLoseParam;
		m_goStageNum.SetParam(m_param.stageNo);
		// m_goStar needs at least Const.GamePoint.ENUM_COUNT entries.
		for (int i = 0; i < (int)Const.GamePoint.ENUM_COUNT; i++)
		{
			m_goStar[i].SetActive(false);
		}
		m_goGamePoint.SetParam(0);
		m_goRewardCoin.SetParam(0);
	}

	public void OnClickedReplay()
	{
		m_return = 1;
		ClosePopup();
	}
}
