using UnityEngine;

/// <summary>
/// Base for all popup parameters; subclasses add fields and popups cast to the type they expect.
/// </summary>
public class PopupParam
{
    protected Popup.Callback m_onCallback;
	protected PopupManager.PopupType m_popupType = PopupManager.PopupType.None;

	/// <summary>
	/// func is stored as given and may be null or left out.
	/// </summary>
	public PopupParam(PopupManager.PopupType popupType, Popup.Callback func = null)
	{
		m_popupType = popupType;
        m_onCallback = func;
	}

	public PopupManager.PopupType popupType
	{
		get { return m_popupType; }
	}

    public Popup.Callback onCallback
    {
        get {return m_onCallback;}
    }
}
