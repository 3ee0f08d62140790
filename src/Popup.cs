using UnityEngine;

/// <summary>
/// Base of every popup. PopupManager keeps one inactive instance per PopupType and reopens it
/// through Init; ClosePopup hides it, tells the manager and answers m_return to the callback.
/// </summary>
public class Popup : MonoBehaviour
{
	public delegate void Callback(int ret);

	/// <summary>
	/// The popup's panel; its depth places the popup in the stack. Taken from the popup's own
	/// object in Awake.
	/// </summary>
	protected UIPanel m_panel = null;
	/// <summary>
	/// How strongly the camera behind is blurred while this popup is open.
	/// </summary>
	public StageManager.BlurType m_blurType = StageManager.BlurType.None;

	protected int m_return = 0;
	protected PopupManager.PopupType m_popupType = PopupManager.PopupType.None;
	/// <summary>
	/// Set once (inspector or Awake); Init leaves it alone, so a popup that refuses the back
	/// button keeps refusing it until it says otherwise.
	/// </summary>
	protected bool m_isAndroidBackButtonClose = true;

	Popup.Callback m_onCallback = null;

	public PopupManager.PopupType popupType
	{
		get { return m_popupType; }
	}

	public int panelDepth
	{
		get { return m_panel != null ? m_panel.depth : 0; }
	}

	public StageManager.BlurType blurType
	{
		get { return m_blurType; }
	}

	public bool IsAndroidBackButtonClose
	{
		get { return m_isAndroidBackButtonClose; }
	}

	public virtual void Awake()
	{
		if (m_panel == null)
		{
			m_panel = GetComponent<UIPanel>();
		}
	}

	/// <summary>
	/// Called by PopupManager each time the popup opens, after it is activated.
	/// </summary>
	public virtual void Init(int panelDepth, PopupParam param = null)
	{
		if (param != null)
		{
			m_popupType = param.popupType;
			m_onCallback = param.onCallback;
		}
		else
		{
			m_onCallback = null;
		}

		if (m_panel != null)
		{
			m_panel.depth = panelDepth;
		}
		m_return = 0;
	}

	public virtual void OnClickedOk()
	{
		ClosePopup();
	}

	public virtual void OnClickedEmptySpace()
	{
		ClosePopup();
	}

	/// <summary>
	/// Deactivates first, so the manager's wait queue sees this type closed and may reopen it
	/// (Init then takes the next param); the callback and answer of this opening are taken before
	/// that, and the callback comes last, so it may itself open popups.
	/// </summary>
	public virtual void ClosePopup()
	{
		Popup.Callback callback = m_onCallback;
		int ret = m_return;
		m_onCallback = null;

		gameObject.SetActive(false);

		PopupManager.Inst.ClosePopup(this);

		if (callback != null)
		{
			callback(ret);
		}
	}
}
