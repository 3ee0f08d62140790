/*
 * Plays a skill card level-up: the gauge drains from the current level's progress into the next
 * level's, and then the level label changes. Init takes the before and after SkillData from a
 * SkillLevelUpParam, fills the labels and starts ShowLevelUp. That coroutine blocks back-button
 * closing and keeps isPlaying raised until it ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkillLevelUpPopup : Popup
{
	public Animator m_goAni;
	public UISprite m_goSkillCardIcon;
	public UILabel m_goSkillCardLevel;
	public UILabel m_goSkillInfoCurrStat;
	public UILabel m_goSkillInfoNextStat;

	public UISprite m_goCountGauge;
	public UILabel m_goCountNum;

	bool m_isPlaying;
	SkillData m_curr;
	SkillData m_next;

	public bool isPlaying {
		get { return m_isPlaying; }
	}

	public override void Init(int panelDepth, PopupParam param)
	{
		base.Init(panelDepth, param);

		SkillLevelUpParam p = param as SkillLevelUpParam;
		m_curr = p.curr;
		m_next = p.next;

		InitUI();

		// show levelup anim
		StartCoroutine("ShowLevelUp");
	}

	void InitUI()
	{
		m_goSkillCardIcon.atlas = m_curr.csv.iconAtlas;
		m_goSkillCardIcon.spriteName = m_curr.csv.iconName;
		m_goSkillCardLevel.SetParam(m_curr.level);

		m_goSkillInfoCurrStat.SetKey(m_curr.statKey.ToString());
		m_goSkillInfoCurrStat.SetParam(
			m_curr.GetParam(0).ToString(),
			m_curr.GetParam(1).ToString(),
			m_curr.GetParam(2).ToString(),
			m_curr.GetParam(3).ToString()
			);

		m_goSkillInfoNextStat.SetKey(m_next.statKey.ToString());
		m_goSkillInfoNextStat.SetParam(
			m_next.GetParam(0).ToString(),
			m_next.GetParam(1).ToString(),
			m_next.GetParam(2).ToString(),
			m_next.GetParam(3).ToString()
			);
	}

	IEnumerator ShowLevelUp()
	{
		m_isPlaying = true;
		m_isAndroidBackButtonClose = false;

		SoundManager.Inst.PlaySfx(Const.SoundType.SkillcardLevelUp);

		#region Init variables
		int currMax = 0;
		int currCount = 0;
		int nextMax = 0;
		int nextCount = 0;
		{
			// These are the counts needed to reach the current, next and following level. Example:
			// with thresholds 10, 30 and 60 and a count of 35, currMax is 20, currCount 25,
			// nextMax 30 and nextCount 5.
			int currCountMin = CSVManager.Inst.GetSkillCountForLevel(
				(Const.SkillGrade)m_curr.grade, m_curr.level);

			int currCountMax = CSVManager.Inst.GetSkillCountForLevel(
				(Const.SkillGrade)m_curr.grade, m_curr.level + 1);

			int nextCountMax = CSVManager.Inst.GetSkillCountForLevel(
				(Const.SkillGrade)m_curr.grade, m_curr.level + 2);

			currMax = currCountMax - currCountMin;
			currCount = m_curr.count - currCountMin;
			nextMax = nextCountMax - currCountMax;
			nextCount = m_curr.count - currCountMax;
		}
		#endregion

		int showCount = currCount;
		// Capped at 1, so a count past the threshold shows a full gauge; a currMax of 0 also shows
		// full.
		float showFill = Mathf.Min(1f, ((currMax > 0) ? (1f * currCount / currMax) : 1f));
		UpdateGauge(showCount, currMax, showFill);

		// play ani - start
		if (m_next.isLevelMax)
		{
			m_goAni.Play("LobbyAni_shop_skillcard_level_up_max", -1, 0);
		}
		else
		{
			m_goAni.Play("LobbyAni_shop_skillcard_level_up", -1, 0);
		}

		yield return new WaitForSeconds(0.5f);

		int fromCount = currCount;
		int toCount = nextCount;
		float fromFill = Mathf.Min(1f, ((currMax > 0) ? (1f * currCount / currMax) : 0f));
		// The minus sign marks a fill that belongs to the next level's gauge; in the example
		// toFill is -5/30, about -0.17.
		float toFill = -Mathf.Min(1f, ((nextMax > 0) ? (1f * nextCount / nextMax) : 0f));

		float startTime = Time.time;
		// Over 0.5 seconds the count falls to toCount and the fill moves from fromFill through
		// zero to toFill. A negative fill is drawn as its magnitude against nextMax. The loop is
		// skipped when fromCount is already at or below toCount.
		while (showCount > toCount)
		{
			float progress = (Time.time - startTime) / 0.5f;

			showCount = fromCount - (int)((fromCount - toCount) * progress);
			showFill = fromFill - ((fromFill - toFill) * progress);


			if (showFill >= 0)
			{
				UpdateGauge(showCount, currMax, showFill);
			}
			else
			{
				UpdateGauge(showCount, nextMax, -showFill);
			}
			yield return null;
		}

		// Progress can pass 1 on the last frame, so the count and fill may overshoot and are
		// snapped back here.
		if (showCount < toCount)
		{
			showCount = toCount;
		}

		if (showFill < Mathf.Abs(toFill))
		{
			showFill = Mathf.Abs(toFill);
		}

		// A zero toFill means nothing carried into the next level, so the count is shown against
		// currMax.
		if (toFill == 0)
		{
			UpdateGauge(showCount, currMax, showFill);
		}
		else
		{
			UpdateGauge(showCount, nextMax, showFill);
		}

		yield return new WaitForSeconds(0.5f);
		m_goSkillCardLevel.SetParam(m_next.level);

		yield return new WaitForSeconds(0.5f);
		m_isAndroidBackButtonClose = true;
		m_isPlaying = false;
	}

	void UpdateGauge(int showCount, int maxCount, float showFill)
	{
		m_goCountNum.SetParam(showCount, maxCount);
		m_goCountGauge.fillAmount = showFill;
	}
}
