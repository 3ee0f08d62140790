/*
 * Shows six daily quest rows with a countdown to the next UTC day. QuestPopup builds the rows from
 * a prefab once and fills each one from the user's quest at the same index. Each frame it
 * refreshes the timer and reloads the rows when the UTC date changes. A QuestItem works out its
 * gauge, its state and its reward icon from the quest CSV. Clicking a reward sends the row index
 * back to the popup, which checks the quest, allows one server request at a time and re-inits that
 * row on success.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestItem : MonoBehaviour
{
	QuestPopup m_parent;

	int m_index;
	CSVQuestInfo m_csv;

	public GameObject[] m_goBg;
	public UILabel m_goMission;
	public UISprite m_goCountGauge;
	public UILabel m_goCountNum;

	public GameObject m_goItemCoin;
	public GameObject m_goItemCash;
	public GameObject m_goItemSkill;
	public GameObject m_goItemCardPack;

	public UISprite m_goIconCoin;
	public UISprite m_goIconCash;
	public UISprite m_goIconSkill;
	public UISprite m_goIconCardPack;

	public UILabel m_goItemName;

	public GameObject m_goRewardEnable;
	public GameObject m_goRewarded;

	public GameObject[] m_goRewardedBg;
	public TweenController m_goRewardEnableTween;
	enum State
	{
		None = -1,
		Playing,
		EnableReward,
		Rewarded,
		Max,
	};

	/// <summary>
	/// True only in the EnableReward state, because that is the only state in which SetState
	/// activates this object.
	/// </summary>
	public bool isRewardEnable { 
		get { return m_goRewardEnable.activeSelf; }
	}

	public void Init(int index, CSVQuestInfo csv, int count, bool rewarded, QuestPopup parent)
	{
		m_index = index;
		m_parent = parent;
		m_csv = csv;

		// The background is chosen by the index modulo the array length, so with two backgrounds
		// row 3 shows m_goBg[1]. An empty array skips this block, which avoids a modulo by zero.
		if (m_goBg.Length > 0)
		{
			int bgIndex = index % m_goBg.Length;
			for (int i = 0; i < m_goBg.Length; ++i)
			{
				m_goBg[i].SetActive(i == bgIndex);
			}
		}

		// A target of 0 counts as 1 of 1, so the gauge is full and the reward is available.
		// Clamping keeps the gauge and the label at the target, so 7 of 5 shows 5/5.
		int questCount = m_csv.count;
		if (questCount == 0)
		{
			count = 1;
			questCount = 1;
		}

		if (count > questCount)
		{
			count = questCount;
		}

		string skillName = string.Empty;
		// For skill-use quests, param00 holds a skill key. Its localized name is passed as the
		// last mission parameter; -1 or an unknown key leaves it empty.
		if ((Const.UserStatisticsType)m_csv.questType == Const.UserStatisticsType.UseSkill 
			|| (Const.UserStatisticsType)m_csv.questType == Const.UserStatisticsType.HerosSkillUsed)
		{
			CSVSkillInfo csvSkillInfo;
			int param = m_csv.param00;
			if (param != -1 && CSVManager.Inst.skillInfo.TryGetValue(param, out csvSkillInfo))
			{
				skillName = ExLocalization.Instance.GetString(Const.StringKey(csvSkillInfo.nameKey));
			}
		}

		m_goMission.SetKey(m_csv.textKey.ToString());
		m_goMission.SetParam(m_csv.count, m_csv.param00, m_csv.param01, m_csv.param02, m_csv.param03, skillName);
		// For example, 3 of 5 gives a fill of 0.6.
		m_goCountGauge.fillAmount = Mathf.Min(1.0f, questCount > 0 ? (1.0f * count) / questCount : 1.0f);
		m_goCountNum.SetParam(count, questCount);

		// Rewarded takes priority over completion, so a finished and claimed quest never shows the
		// claim button.
		if (rewarded)
		{
			SetState(State.Rewarded);			
		}
		else
		{
			if (count >= questCount)
			{
				SetState(State.EnableReward);				
			}
			else
			{
				SetState(State.Playing);				
			}
		}

		InitRewardItem();
	}

	void SetState(State state)
	{
		switch (state)
		{
			case State.Playing:
				m_goRewardEnable.SetActive(false);
				m_goRewarded.SetActive(false);				
				break;
			case State.EnableReward:
				m_goRewardEnable.SetActive(true);
				m_goRewarded.SetActive(false);				
				// The open tween replays every time a row enters this state, including when a row
				// is re-initialized.
				m_goRewardEnableTween.PlayTweenOpenAnim();
				break;
			case State.Rewarded:				
				m_goRewardEnable.SetActive(false);
				m_goRewarded.SetActive(true);				
				break;
		}
	}

	public void OnClickedReward()
	{
		m_parent.GetRewardQuestItem(m_index);
	}

	/// <summary>
	/// Shows exactly one of the four reward holders. Coin, cash and card pack use the quest CSV
	/// icon and name with itemCount as the parameter. Skill takes its atlas, sprite and name from
	/// the skill table by itemIndex and sets no count. PremiumPack, Package and unknown categories
	/// only log, which leaves the holders unchanged.
	/// </summary>
	void InitRewardItem()
	{		
		switch ((Const.ItemCategory)m_csv.itemCategory)
		{
			case Const.ItemCategory.Coin:
				m_goItemCoin.SetActive(true);
				m_goItemCash.SetActive(false);
				m_goItemSkill.SetActive(false);
				m_goItemCardPack.SetActive(false);

				m_goIconCoin.spriteName = m_csv.iconName;
				m_goItemName.SetKey(Const.StringKey(m_csv.nameKey));
				m_goItemName.SetParam(m_csv.itemCount);
				break;
			case Const.ItemCategory.Cash:
				m_goItemCoin.SetActive(false);
				m_goItemCash.SetActive(true);
				m_goItemSkill.SetActive(false);
				m_goItemCardPack.SetActive(false);

				m_goIconCash.spriteName = m_csv.iconName;
				m_goItemName.SetKey(Const.StringKey(m_csv.nameKey));
				m_goItemName.SetParam(m_csv.itemCount);
				break;
			case Const.ItemCategory.Skill:
				m_goItemCoin.SetActive(false);
				m_goItemCash.SetActive(false);
				m_goItemSkill.SetActive(true);
				m_goItemCardPack.SetActive(false);

				CSVSkillInfo csv;
				// When the lookup fails, the skill holder is shown but keeps the icon and name
				// from its earlier use.
				if (CSVManager.Inst.skillInfo.TryGetValue(m_csv.itemIndex, out csv) == false)
				{
					Debug.LogError(string.Format("[AttendItem] Invalid SkillId:{0}", m_csv.itemIndex));
				}
				else
				{
					m_goIconSkill.atlas = csv.iconAtlas;
					m_goIconSkill.spriteName = csv.iconName;

					m_goItemName.SetKey(Const.StringKey(csv.nameKey));
				}
				break;
			case Const.ItemCategory.CardPack:
				m_goItemCoin.SetActive(false);
				m_goItemCash.SetActive(false);
				m_goItemSkill.SetActive(false);
				m_goItemCardPack.SetActive(true);

				m_goIconCardPack.spriteName = m_csv.iconName;
				m_goItemName.SetKey(Const.StringKey(m_csv.nameKey));
				m_goItemName.SetParam(m_csv.itemCount);
				break;
			case Const.ItemCategory.PremiumPack:
			case Const.ItemCategory.Package:
				Debug.LogError(string.Format("[AttendItem] Invalid Reward ItemCategory CSVAttendInfo Key({0}), ItemCategory({1})", m_csv.key, m_csv.itemCategory));
				break;
			default:
				Debug.LogError(string.Format("[AttendItem] Invalid Reward ItemCategory CSVAttendInfo Key({0}), ItemCategory({1})", m_csv.key, m_csv.itemCategory));
				break;
		}
	}
}

public class QuestPopup : Popup
{
	public UILabel m_goLeftTime;
	public GameObject m_parent;
	public GameObject m_prefabQuestItem;
	public UIGrid m_goGrid;

	private int m_currDate;

	List<QuestItem> m_questItem = new List<QuestItem>();
	int m_rewardIndex = -1;

	public override void Init(int panelDepth, PopupParam param = null)
	{
		base.Init(panelDepth , param);

		// The rows are created only on the first Init and reused on later opens. The count of 6
		// must match the loop in UpdateQuestItem and the range of GetQuest indices.
		if (m_questItem.Count == 0)
		{			
			for (int i = 0; i < 6; ++i)
			{
				var go = NGUITools.AddChild(m_parent, m_prefabQuestItem);
				m_questItem.Add(go.GetComponent<QuestItem>());
			}
			m_goGrid.Reposition();
		}
			
		// Stored so that UpdateLeftTime can detect a UTC day change.
		m_currDate = Help.GetTodayDateUtc();
		UpdateQuestItem();
		UpdateLeftTime();
	}

	void UpdateQuestItem()
	{
		for (int i = 0; i < 6; ++i)
		{
			var q = UserData.Inst.userEvent.GetQuest(i);
			m_questItem[i].Init(i, q.csvQuestInfo, q.count, q.isRewarded, this);
		}
	}

	void LateUpdate()
	{
		UpdateLeftTime();
	}

	void UpdateLeftTime()
	{
		int leftSeconds = Help.GetTomorrowLeftTimeUtc();

		// For example, 3725 seconds splits into 1 h, 2 min and 5 s.
		int hour = leftSeconds / 60 / 60;
		int minute = (leftSeconds / 60) % 60;
		int sec = leftSeconds % 60;
		m_goLeftTime.SetParam(hour, minute, sec);

		// On a date change all rows are reloaded from the new day's quests.
		if (m_currDate != Help.GetTodayDateUtc())
		{
			UpdateQuestItem();
			m_currDate = Help.GetTodayDateUtc();			
		}
	}

	public void GetRewardQuestItem(int index)
	{
		// Only one reward request may be pending; m_rewardIndex stays set until
		// OnCallbackReqReward clears it.
		if (m_rewardIndex != -1)
		{
			Debug.LogError(string.Format("[QuestPopup] RewardIndex Error {0}", index));
			return;
		}

		var q = UserData.Inst.userEvent.GetQuest(index);
		if (q.isRewarded)
		{
			Debug.LogError(string.Format("[QuestPopup] Error Already Reward {0}", index));
			return;
		}
		int current = q.count;
		// A quest without CSV info gets a target of 0, so it passes this check.
		int max = q.csvQuestInfo != null ? q.csvQuestInfo.count : 0;

		if (current < max)
		{
			Debug.LogError(string.Format("[QuestPopup] Error Disable Reward {0}/{1}", current, max));
			return;
		}

		m_rewardIndex = index;

		var quest = UserData.Inst.userEvent.GetQuest(index);
		// Saves user data and asks for the reward; OnCallbackReqReward receives the success flag.
		UserData.Inst.StartCoroutine(UserData.Inst.SaveUserDataAndReqQuestReward(index, quest.questId, quest.date, OnCallbackReqReward));
	}

	void OnCallbackReqReward(bool success)
	{
		if (success == true)
		{
			// Reloads the quest so that the row shows Rewarded if isRewarded has been updated.
			var quest = UserData.Inst.userEvent.GetQuest(m_rewardIndex);
			if (quest != null)
			{
				m_questItem[m_rewardIndex].Init(m_rewardIndex, quest.csvQuestInfo, quest.count, quest.isRewarded, this);
			}
			else
			{
				Debug.LogError(string.Format("[Quest] RewardItem Server Ok! but Client index Invalid {0}", m_rewardIndex));
			}
		}
		// Cleared whether or not the request succeeded, so a failed claim can be tried again.
		m_rewardIndex = -1;
	}
}
