/*
 * Shows a message popup whose visible buttons depend on a Type, and records which choice closed it
 * as an int in m_return. Init must run before any click: it resets m_return to None, reads a
 * NoticeParam, shows only the matching button object and sets the message key and parameters. Each
 * click handler stores its ReturnNotice value and closes; ClosePopup fills in a default when none
 * was stored.
 */
using UnityEngine;
using System;
using System.Linq;


public class Notice : Popup
{
	public enum ReturnNotice
	{
		None	= -1,
		Ok		= 0,
		Cancel	= 1,
		Yes		= 2,
		No		= 3,
		Close	= 4,
	}

	public enum Type
	{
		Ok		= 0,
		OkCancel, 
		YesNo,
		OkClose,
		Cancel,

		Max,
	}

	public UILabel		m_goTitle				= null;
	public UILabel		m_goMessage				= null;
	public GameObject[]	m_goButton				= null;

	Notice.Type			m_type					= Type.Ok;

	public override void Awake()
	{
		base.Awake();

		// Init indexes m_goButton by Type value, so it needs one entry per Type in enum order; a
		// wrong length is only logged here.
		if (m_goButton.Length != (int)Type.Max)
		{
			Debug.LogError(string.Format("[Notice] Error m_goButton.Length != (int)Type.Max {0}/{1}", m_goButton.Length, (int)Type.Max));
		}
	}

	public override void Init(int panelDepth, PopupParam param)
	{
		base.Init(panelDepth, param);

		m_panel.alpha = 1.0f;
		m_return = (int)ReturnNotice.None;

		NoticeParam noticeParam = (NoticeParam)param;

		m_type = noticeParam.type;

		for (int i = 0; i < (int)Notice.Type.Max; ++i)
		{
			// For example, type YesNo (2) activates only m_goButton[2].
			m_goButton[i].SetActive((int)noticeParam.type == i);
		}

		m_goMessage.SetKey(noticeParam.msgKey.ToString());
		m_goMessage.SetParam(noticeParam.msgParam);
	}

	public override void OnClickedOk()
	{
		m_return = (int)ReturnNotice.Ok;
		ClosePopup();
	}

	public void OnClickedClose()
	{
		m_return = (int)ReturnNotice.Close;
		ClosePopup();
	}

	public void OnClickedCancel()
	{
		m_return = (int)ReturnNotice.Cancel;
		ClosePopup();
	}

	public void OnClickedYes()
	{
		m_return = (int)ReturnNotice.Yes;
		ClosePopup();
	}

	public void OnClickedNo()
	{
		m_return = (int)ReturnNotice.No;
		ClosePopup();
	}

	public override void ClosePopup()
	{
		// Closing with no button pressed picks a default per type: Ok gives Ok, OkCancel gives
		// Cancel, YesNo gives No, and both OkClose and Cancel give Close.
		if (m_return == (int)ReturnNotice.None)
		{
			switch (m_type)
			{
				case Type.Ok:
					m_return = (int)ReturnNotice.Ok;
					break;
				case Type.OkCancel:
					m_return = (int)ReturnNotice.Cancel;
					break;
				case Type.YesNo:
					m_return = (int)ReturnNotice.No;
					break;
				case Type.OkClose:
					m_return = (int)ReturnNotice.Close;
					break;
				case Type.Cancel:
					m_return = (int)ReturnNotice.Close;
					break;
				default:
					Debug.LogError("[popup] invalid Notice Type : " + m_type);
					break;
			}
		}

		base.ClosePopup();
	}
}
