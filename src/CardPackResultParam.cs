using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Carries the cards of an opened pack, the pack's type and icon and the lobby's shop page to the
/// card pack result popup.
/// </summary>
public class CardPackResultParam : PopupParam
{
	private List<CardPackResultData> m_resultList;
	private Const.SkillPackType m_packType;
	private Const.SkillPackIcon m_packIcon;
	private PageShop m_shop;

	public CardPackResultParam(PopupManager.PopupType popupType, List<CardPackResultData> resultList, Const.SkillPackType packType, Const.SkillPackIcon packIcon, PageShop shop)
		:base(popupType, null)
	{
		m_resultList = resultList;
		m_packType = packType;
		m_packIcon = packIcon;
		m_shop = shop;
	}

	public List<CardPackResultData> resultList { get { return m_resultList; }}
	public Const.SkillPackType packType { get { return m_packType; }}
	public Const.SkillPackIcon packIcon { get { return m_packIcon; }}
	public PageShop shop { get { return m_shop; }}
}
