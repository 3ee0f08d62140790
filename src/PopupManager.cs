/*
 * Owns one pre-built instance of every popup type, opens and closes those instances, and tracks
 * which are open. Load instantiates the prefabs in enum order, so a PopupType value indexes
 * m_popupList directly. AddPopup places an instance above every open one and appends it to
 * m_currentPopupList, whose last entry is the topmost. A param passed with wait while its popup is
 * already open is queued in m_wait and replayed as popups close. Loading is reference-counted
 * across AddLoading and CloseLoading, and LateUpdate sends the strongest blur among the open
 * popups to StageManager every frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupManager : MonoBehaviour
{
	/// <summary>
	/// Set by the first instance to wake, and cleared only when that same instance is destroyed.
	/// </summary>
	public static PopupManager Inst = null;

	public enum PopupType
	{
		None = -1,
		Notice = 0,
		NoticeSimple,

		Loading,

		GamePause,
		StageGameLose,
		StageGameWin,
		StageInfo,

		Option,

		TutorialGameNotice,

		Language,
		Terms,
		Rating,

		GotoMarket,

		TutorialGamePlay,

		PvpGameWin,
		PvpGameLose,

		CardPackResult,

		PvpMatching,

		NickName,
		NickNameFreeChange,

		CardPackResultTest,

		SkillLevelUp,

		EloGrade,

		Quest,

		TutorialGameLose,

		TrainingMode,

		Friend,

		PvpFriendlyMatching,
		FriendFrienlyMatch,

		TeamMatch,

		PremiumPackage,

		PremiumPackagePurchase,

		AttendPopup,

		RewardItemPopup,
		GetSkillCardPopup,

		OptionChina,
		
		Max,
	}

	public GameObject UIPopupParent;
	/// <summary>
	/// Needs exactly one prefab per PopupType, in enum order, because Load appends instances in
	/// array order and lookups index by (int)PopupType.
	/// </summary>
	public GameObject[] m_prefabPopup;
	public GameObject m_parentPopup;
	/// <summary>
	/// A popup opens PanelDepthDiff above the highest open popup, and never below PanelDepthMin +
	/// PanelDepthDiff.
	/// </summary>
	const int PanelDepthMin = 50;
	const int PanelDepthDiff = 10;
	/// <summary>
	/// Counts AddLoading calls not yet matched by CloseLoading.
	/// </summary>
	int m_loadingCount = 0;

	/// <summary>
	/// Holds one instance per type after Load and is empty before it, so every lookup by type needs
	/// Load to have run.
	/// </summary>
	List<Popup> m_popupList = new List<Popup>();
	List<Popup> m_currentPopupList = new List<Popup>();
	/// <summary>
	/// Works first in, first out: only the head entry is read or removed.
	/// </summary>
	List<PopupParam> m_wait = new List<PopupParam>();

	#region [Instance]

	void Awake()
	{
		if (Inst == null)
		{
			Inst = this;
		}

		// This only logs; with a short array, lookups of the later types go out of range.
		if (m_prefabPopup.Length != (int)PopupType.Max)
		{
			Debug.LogError(string.Format("[PopupManager] Check m_prefabPopup.Length {0}/{1}", m_prefabPopup.Length, (int)PopupType.Max));
		}
	}

	public void Load()
	{
		for (int i = 0; i < m_prefabPopup.Length; ++i)
		{
			// Each instance is created inactive and lives as long as the manager; opening and
			// closing only toggle and reinitialize it.
			GameObject go = NGUITools.AddChild(m_parentPopup, m_prefabPopup[i]);
			go.SetActive(false);

			m_popupList.Add(go.GetComponent<Popup>());
		}
	}

	void OnDestroy()
	{
		if (Inst == this)
		{
			Inst = null;
		}
	}
	#endregion

	public bool isPopupEmpty
	{
		get { return m_currentPopupList.Count == 0; }
	}

	public int activePopupCount
	{
		get { return m_currentPopupList.Count; }
	}

	void LateUpdate()
	{
		// blur
		StageManager.BlurType blur = StageManager.BlurType.None;
		// Takes the largest BlurType by enum order, so the strongest request wins; with no popup
		// open, None is sent.
		for (int i = 0; i < m_currentPopupList.Count; i++)
		{
			if (blur < m_currentPopupList[i].blurType)
			{
				blur = m_currentPopupList[i].blurType;
			}
		}

		StageManager.Inst.SetBlur(blur);
	}

	public bool TryClosePopupAtLast()
	{
		// Only the topmost popup is tried; if it does not allow closing, false is returned and
		// nothing below it is touched.
		if(m_currentPopupList.Count > 0)
		{
			Popup p = m_currentPopupList[m_currentPopupList.Count-1];
			if(p.IsAndroidBackButtonClose)
			{
				p.ClosePopup();
				return true;
			}
		}

		return false;
	}

	public void AddWaitPopup(PopupParam param)
	{
		m_wait.Add(param);
	}

	PopupParam GetWaitPopup()
	{
		if (m_wait.Count == 0)
		{
			return null;
		}

		return m_wait[0];
	}

	void DeleteWaitPopup()
	{
		if (m_wait.Count == 0)
		{
			return;
		}

		m_wait.RemoveAt(0);
	}

	public void AddLoading()
	{
		// While either matching popup is open the count still rises, but no loading popup is
		// shown.
		if(IsActivePopup(PopupType.PvpMatching) == false &&
			IsActivePopup(PopupType.PvpFriendlyMatching) == false)
		{
			// Only the first of nested calls shows the popup: two AddLoading calls and one
			// CloseLoading leave the count at 1 and the popup open.
			if( m_loadingCount == 0)
			{
				// add loading popup
				Popup p = m_popupList[(int)PopupType.Loading];
				p.gameObject.SetActive(true);
				p.Init(GetCurrentPanelDepth(), new PopupParam(PopupType.Loading));
				AddCurrentPopup(p);
			}
		}

		Debug.Log(string.Format("[debug] AddLoading : {0} -> {1}", m_loadingCount, m_loadingCount + 1));
		++m_loadingCount;
	}

	public void CloseLoading()
	{
		Debug.Log(string.Format("[debug] CloseLoading : {0} -> {1}", m_loadingCount, m_loadingCount - 1));
		--m_loadingCount;
		// An unmatched CloseLoading is clamped back to zero, so the next AddLoading shows the
		// popup again.
		if (m_loadingCount <= 0)
		{
			m_loadingCount = 0;
			Popup p = m_popupList[(int)PopupType.Loading];
			if (p.isActiveAndEnabled)
			{
				p.ClosePopup();
			}
		}

	}

	public void AddNoticeSimple(Notice.Type type, object msgKey, Popup.Callback func = null, bool wait = false)
	{
		AddPopup(new NoticeParam(PopupType.NoticeSimple, type, null, null, msgKey, null, func), wait);
	}

	public void AddNoticeSimpleText(Notice.Type type, object msgText, Popup.Callback func = null, bool wait = false)
	{
		// Passes the text as the only element of an argument array, with the literal 1 where
		// AddNoticeSimple passes msgKey.
		AddPopup(new NoticeParam(PopupType.NoticeSimple, type, null, null, 1, new object[1] { msgText }, func), wait);
	}
	
	public void AddPopup(PopupParam param, bool wait = false)
	{
		// get interval popup
		Popup p = m_popupList[(int)param.popupType];
		// Each type has one instance, so a repeat request for an open type either queues or reuses
		// that instance with the new param.
		if (p.gameObject.activeSelf == true)
		{
			// if already active
			if (wait)
			{
				AddWaitPopup(param);
				return;
			}

			// The instance leaves the open list before it is reinitialized and re-added, so it is
			// never listed twice.
			ClosePopup(p);
		}

		// open popup
		p.gameObject.SetActive(true);
		p.Init(GetCurrentPanelDepth(), param);
		AddCurrentPopup(p);
	}

	public Popup GetPopup(PopupType type)
	{
		// Matches on each instance's popupType instead of indexing, so a type with no instance
		// gives null rather than an exception.
		for (int i = 0; i < m_popupList.Count; i++)
		{
			if (m_popupList[i].popupType == type)
			{
				return m_popupList[i];
			}
		}

		return null;
	}

	int GetCurrentPanelDepth()
	{
		int depth = 0;
		for (int i = 0; i < m_currentPopupList.Count; ++i)
		{
			if (depth < m_currentPopupList[i].panelDepth)
			{
				depth = m_currentPopupList[i].panelDepth;
			}
		}

		// Example: nothing open gives max(0, 50) + 10 = 60; open popups at 60 and 70 give 80.
		depth = Mathf.Max(depth, PanelDepthMin);
		return depth + PanelDepthDiff;
	}

	public bool IsActivePopup(PopupType type)
	{
		Popup p = m_popupList[(int)type];
		if (p.gameObject.activeSelf == true)
		{
			return true;
		}
		return false;
	}

	public void ClosePopup(PopupType type)
	{
		Popup p = m_popupList[(int)type];
		if (p.gameObject.activeSelf == true)
		{
			p.ClosePopup();
		}
	}

	public void ClosePopup(Popup popup)
	{
		// This is the bookkeeping side of a close: the instance leaves the open list, then the
		// head of the queue gets a chance to open.
		DeleteCurrentPopup(popup);
		CheckWaitPopup();
	}

	/// <summary>
	/// The queue is cleared first so closing popups does not pull queued ones in. Closing from the
	/// top down keeps each ClosePopup's removal from shifting the entries still to visit; the
	/// check below reports a popup opened meanwhile (by a callback).
	/// </summary>
	public void ClosePopupAll()
	{
		m_wait.Clear();
		for (int i = m_currentPopupList.Count - 1; i >= 0; i--)
		{
			m_currentPopupList[i].ClosePopup();
		}

		if(m_currentPopupList.Count > 0)
		{
			Debug.LogError("[PopupManager] Error ClosePopupAll, but m_currentPopupList.Count > 0 : " + m_currentPopupList.Count);
		}
	}

	void AddCurrentPopup(Popup popup)
	{
		m_currentPopupList.Add(popup);
	}

	void DeleteCurrentPopup(Popup popup)
	{
		if (m_currentPopupList.Count > 0)
		{
			m_currentPopupList.Remove(popup);
		}
	}

	void CheckWaitPopup()
	{
		PopupParam p = GetWaitPopup();
		if(p == null)
		{
			return;
		}

		// check exist
		Popup popup = m_popupList[(int)p.popupType];
		// If the queued type is still open, its entry stays at the head and is retried on the next
		// close.
		if (popup.gameObject.activeSelf == false)
		{
			DeleteWaitPopup();

			// set next msg
			NoticeParam np = p as NoticeParam;
			// A queued param that is not a NoticeParam is removed from the queue and logged, not
			// shown.
			if (np == null)
			{
				Debug.LogError("[popup] Invalid NoticeParam");
				return;
			}

			AddPopup(p, true);
		}
	}

	public void AddProtocolErrorNotice(int code, int code02, int code03, Popup.Callback callback = null)
	{
		// Example: codes 3, 0 and 12 become "3:0:12", which is inserted into the localized
		// message.
		string codes = string.Format("{0}:{1}:{2}", code, code02, code03);
		string msg = string.Format(ExLocalization.Instance.GetString(Const.StringKey(500)), codes);
		Inst.AddNoticeSimpleText(Notice.Type.Ok, msg, callback);
		Debug.LogError("[debug] Network Failed " + msg);
	}

	public void AddShowAdErrorNotice(string errMsg, Popup.Callback func)
	{
		string message = string.Empty;
		// A null errMsg does not equal the empty string, so it takes the last branch and is
		// formatted as empty parentheses.
		if (errMsg == string.Empty)
		{
			message = string.Format("{0}", ExLocalization.Instance.GetString(Const.StringKey(80)));
		}
		else if (errMsg == "Loading Error")
		{
			message = string.Format("{0}", ExLocalization.Instance.GetString(Const.StringKey(79)));
		}
		else
		{
			message = string.Format("{0}\n({1})", ExLocalization.Instance.GetString(Const.StringKey(80)), errMsg);
		}

		Inst.AddNoticeSimpleText(Notice.Type.Ok, message, func);
	}
}
