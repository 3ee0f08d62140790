/*
 * Shows a cash or coin reward. RewardItemParam carries the count, the item and glow sprite names
 * and a cash flag. Init applies these, picks the color and sprite theme through the Item index,
 * plays a sound and starts CoPlayEffect. The coroutine waits until Contents grows past a scale of
 * 0.6 and then plays the child TweenController's close animation. The animation object is hidden
 * in Awake and on disable, so each showing starts it from hidden.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RewardItemParam : PopupParam
{
	private int m_itemNum;
	private bool m_isCash = true;
	private string m_itemSpriteName = string.Empty;
	private string m_itemGlowSpriteName = string.Empty;

	public RewardItemParam(PopupManager.PopupType popupType, int itemNum, bool isCash, string itemSpriteName, string itemGlowSpriteName, Popup.Callback func = null)
		: base(popupType, func)
	{
		m_itemNum = itemNum;
		m_isCash = isCash;
		m_itemSpriteName = itemSpriteName;
		m_itemGlowSpriteName = itemGlowSpriteName;
	}

	public int itemNum { get { return m_itemNum; } }
	public bool isCash { get { return m_isCash; } }
	public string itemSpriteName { get { return m_itemSpriteName; } }
	public string itemGlowSpriteName { get { return m_itemGlowSpriteName; } }
}

public class RewardItemPopup : Popup
{
	/// <summary>
	/// These values index the parallel sprite arrays and the color lists (cash 0, coin 1), so each
	/// color list needs at least two entries.
	/// </summary>
	enum Item
	{
		cash,
		coin
	}

	public Transform Contents;

	public UILabel m_goItemNum;
	public UILabel m_goItemGet;

	// Item
	public UISprite m_goItem;
	public UISprite m_goGlow;

	// Effect
	// - Glow 0
	public UISprite m_goGlow00;

	// - Glow 1
	public UISprite m_goGlow01;

	// - Glow 0, 1 Color List
	public List<Color> glow00ColorList;
	public List<Color> glow01ColorList;

	// GlowBox
	public List<UISprite> m_glowBoxList;

	// GlowStar
	public List<UISprite> m_glowStarList;

	// Glow Grade
	public UISprite m_glowGrade;

	TweenController m_animation;
	RewardItemParam m_param;

	/// <summary>
	/// The order must match Item: cash first, then coin.
	/// </summary>
	string[] glowBox = new string[] { "reward_glow_box_ruby", "reward_glow_box_coin" };
	string[] glowGrade = new string[] { "grade_up3_glow", "grade_up2_glow" };
	string[] glowStar = new string[] { "reward_glow_star_ruby", "reward_glow_star_coin" };
		
	public override void Awake()
	{
		base.Awake();
		m_animation = GetComponentInChildren<TweenController>();
		m_animation.gameObject.SetActive(false);
	}

	void OnDisable()
	{
		m_animation.gameObject.SetActive(false);
	}

	void InitListItem(Item item)
	{
		m_goGlow00.color = glow00ColorList[(int)item];
		m_goGlow01.color = glow01ColorList[(int)item];

		// Every glow box and star sprite gets the same theme sprite.
		for (int i = 0; i < m_glowBoxList.Count; i++)
		{
			m_glowBoxList[i].spriteName = glowBox[(int)item];
		}

		for (int i = 0; i < m_glowStarList.Count; i++)
		{
			m_glowStarList[i].spriteName = glowStar[(int)item];
		}
	}

	public override void Init(int panelDepth, PopupParam param = null)
	{
		base.Init(panelDepth, param);
		this.m_param = (RewardItemParam)param;

		m_goItemNum.SetParam(m_param.itemNum);
		m_goItem.spriteName = m_param.itemSpriteName;
		m_goGlow.spriteName = m_param.itemGlowSpriteName;

		if (m_param.isCash == true)
		{
			m_goItemGet.SetKey(Const.StringKey(Const.StringKeySys.DAILY_REWARDS_CASH_GET));
			InitListItem(Item.cash);
			m_glowGrade.spriteName = glowGrade[(int)Item.cash];
		}
		else
		{
			m_goItemGet.SetKey(Const.StringKey(Const.StringKeySys.DAILY_REWARDS_COIN_GET));
			InitListItem(Item.coin);
			m_glowGrade.spriteName = glowGrade[(int)Item.coin];
		}
		SoundManager.Inst.PlaySfx(Const.SoundType.DailyRewardsCoin);
		// Started by name, so it can be stopped by the same string.
		StartCoroutine("CoPlayEffect");
	}

	private IEnumerator CoPlayEffect()
	{
		bool isPlaying = true;
		// The scale is checked once per frame. After it passes 0.6 the loop still yields once, so
		// the effect starts on the following frame.
		while (isPlaying)
		{
			if (Contents.localScale.x > 0.6f)
			{
				isPlaying = false;
			}
			yield return null;
		}
		// Reset comes before enabling, so the 0.7 s close tween plays from its start on every
		// showing.
		m_animation.SetTweenCloseAnimDuration(0.7f);
		m_animation.gameObject.SetActive(true);
		m_animation.ResetTweenCloseAnim();
		m_animation.enabled = true;
		m_animation.PlayTweenCloseAnim();
	}
}
