using UnityEngine;

/// <summary>
/// Parameters of a Notice popup: button layout, message key (a string key or any object shown
/// through its ToString) and the message's format parameters. The title arguments are kept for
/// the title label and are null in every current call.
/// </summary>
public class NoticeParam : PopupParam
{
	Notice.Type m_type = Notice.Type.Ok;
	object m_titleKey = null;
	object[] m_titleParam = null;
	object m_msgKey = null;
	object[] m_msgParam = null;

	public NoticeParam(PopupManager.PopupType popupType, Notice.Type type, object titleKey, object[] titleParam, object msgKey, object[] msgParam, Popup.Callback func)
		: base(popupType, func)
	{
		m_type = type;
		m_titleKey = titleKey;
		m_titleParam = titleParam;
		m_msgKey = msgKey;
		m_msgParam = msgParam;
	}

	public Notice.Type type
	{
		get { return m_type; }
	}

	public object titleKey
	{
		get { return m_titleKey; }
	}

	public object[] titleParam
	{
		get { return m_titleParam; }
	}

	public object msgKey
	{
		get { return m_msgKey; }
	}

	public object[] msgParam
	{
		get { return m_msgParam; }
	}
}
