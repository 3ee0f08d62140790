/*
 * Row record for a package: a name plus an in-app purchase key, item category, item index and
 * count. The numeric values sit in public SecInt members, each mirrored by an int property that
 * reads and writes its Data.
 */
using UnityEngine;
using System.Xml.Serialization;

public class CSVPackageInfo
{
	public int key;
	public string name = string.Empty;
	public SecInt m_inAppPurchaseKey = new SecInt(0);
	public int inAppPurchaseKey { get { return m_inAppPurchaseKey.Data; } set { m_inAppPurchaseKey.Data = value; } }
	public SecInt m_itemCategory = new SecInt(0);
	public int itemCategory { get { return m_itemCategory.Data; } set { m_itemCategory.Data = value; } }
	public SecInt m_itemIdx = new SecInt(0);
	public int itemIdx { get { return m_itemIdx.Data; } set { m_itemIdx.Data = value; } }
	public SecInt m_count = new SecInt(0);
	public int count { get { return m_count.Data; } set { m_count.Data = value; } }
}
