/*
 * Shows the stage win result with points, coin and stars, and saves user data once on disable
 * after each Init. Init fills the labels, plays the win animation only when opened as
 * StageGameWin, starts the particle effect and launches CoUpdateStar, which reveals the earned
 * stars one by one. Replay records 1 as the result before closing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StageGameWinParam : PopupParam
{
	int m_stageNum;	// csv key
	int m_stageNo;	// 스테이지 표시 번호
	int m_gamePoint;
	int m_starCount;
	int m_rewardCoin;

	public StageGameWinParam(PopupManager.PopupType popupType, int stageNum, int stageNo, int gamePoint, int starCount, int rewardCoin, Popup.Callback func = null) : base(popupType, func)
	{
		m_stageNum = stageNum;
		m_stageNo = stageNo;
		m_gamePoint = gamePoint;
		m_starCount = starCount;
		m_rewardCoin = rewardCoin;
	}

	public int stageNum { get { return m_stageNum; } }
	public int stageNo { get { return m_stageNo; } }
	public int gamePoint { get { return m_gamePoint; } }
	public int starCount { get { return m_starCount; } }
	public int rewardCoin { get { return m_rewardCoin; } }
}
public class StageGameWinPopup : Popup
{
	public EffectParticle m_goEffect;
	public Animator m_goAni;
	public UILabel m_goStageNum;
	public TweenController[] m_goTweenStar;
	public UILabel m_goGamePoint;
	public UILabel m_goRewardCoin;

	StageGameWinParam m_param;
	/// <summary>
	/// The guard works as in the lose popup: only a disable that follows an Init saves, and only
	/// once.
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
		m_param = param as StageGameWinParam;
		m_goStageNum.SetParam(m_param.stageNo);
		m_goGamePoint.SetParam(m_param.gamePoint);
		m_goRewardCoin.SetParam(m_param.rewardCoin);
		if (m_goAni != null)
		{
			// The class can be opened under another popup type; in that case the animator object
			// is hidden.
			if (m_popupType == PopupManager.PopupType.StageGameWin)
			{
				m_goAni.gameObject.SetActive(true);
				m_goAni.Play("LobbyAni_win_popup", -1, 0);
			}
			else
			{
				m_goAni.gameObject.SetActive(false);
			}
		}

		// play effect
		m_goEffect.gameObject.SetActive(true);
		m_goEffect.Play();

		StartCoroutine("CoUpdateStar", m_param.starCount);
	}

	IEnumerator CoUpdateStar(int count)
	{
		// init star
		for (int i = 0; i < (int)Const.GamePoint.ENUM_COUNT; i++)
		{
			m_goTweenStar[i].gameObject.SetActive(false);
		}
		// Example: three stars appear at about 0.5, 0.8 and 1.1 seconds, each with its sound.
		// count must not exceed the length of m_goTweenStar.
		yield return new WaitForSeconds(0.5f);

		// play star
		for (int i = 0; i < count; ++i)
		{
			SoundManager.Inst.PlaySfx(Const.SoundType.GameResultStarAdd);

			// tween
			m_goTweenStar[i].gameObject.SetActive(true);
			m_goTweenStar[i].PlayTweenOpenAnim();

			yield return new WaitForSeconds(0.3f);
		}
	}

	public void OnClickedReplay()
	{
		m_return = 1;
		ClosePopup();
	}
}
