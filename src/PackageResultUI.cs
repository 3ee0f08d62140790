using UnityEngine;

/// <summary>
/// One bundle panel of the premium package result: the bundle's name, icon, item count and
/// price, from its in-app purchase row.
/// </summary>
public class PackageResultUI : MonoBehaviour
{
	public UILabel m_labelName;
	public UILabel m_labelCount;
	public UILabel m_labelPrice;
	public UISprite m_spriteIcon;
	public UISprite m_spriteGlow;

	/// <summary>
	/// Without a row (a key missing from the table) the panel is hidden.
	/// </summary>
	public void Init(CSVInAppPurchaseInfo csv)
	{
		gameObject.SetActive(csv != null);
		if (csv == null)
			return;

		if (m_labelName != null) m_labelName.text = ExLocalization.Instance.GetString(Const.StringKey(csv.nameKey));
		if (m_labelCount != null) m_labelCount.text = string.Format("x{0}", csv.count);
		if (m_labelPrice != null) m_labelPrice.text = string.Format("${0:0.00}", csv.priceDollar);
		if (m_spriteIcon != null) m_spriteIcon.spriteName = csv.spriteName;
		if (m_spriteGlow != null) m_spriteGlow.spriteName = csv.spriteGlowName;
	}
}
