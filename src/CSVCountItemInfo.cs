/*
 * Row record for a shop item sold by count; shop order and visibility are plain fields, while
 * type, count and the prices sit in SecInt wrappers read and written through int properties.
 */
using UnityEngine;
using System.Xml.Serialization;

public class CSVCountItemInfo
{
	public int key;
	public int shopOrder;
	public bool showShop;
	public string name = string.Empty;
	public SecInt m_type = new SecInt(0);
	public int type { get { return m_type.Data; } set { m_type.Data = value; } }
	public SecInt m_count = new SecInt(0);
	public int count { get { return m_count.Data; } set { m_count.Data = value; } }
	public SecInt m_priceCash = new SecInt(0);
	public int priceCash { get { return m_priceCash.Data; } set { m_priceCash.Data = value; } }
	public SecInt m_originPriceCash = new SecInt(0);
	public int originPriceCash { get { return m_originPriceCash.Data; } set { m_originPriceCash.Data = value; } }
	public SecInt m_salePriceCashPercent = new SecInt(0);
	public int salePriceCashPercent { get { return m_salePriceCashPercent.Data; } set { m_salePriceCashPercent.Data = value; } }
	/// <summary>
	/// Formats the type as at least two digits, so type 3 gives shop_countitem_03.
	/// </summary>
	public string shopSpriteName { get { return string.Format("shop_countitem_{0:00}", m_type.Data); } }
}
