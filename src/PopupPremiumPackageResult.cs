/*
 * Displays the result panel for one of two in-app packages. Init fills both package panels from
 * the purchase table entries keyed 1000 and 1001, then shows only the panel whose key matches the
 * one carried by PremiumPackageResultParam. The shop button switches the lobby to the shop page
 * and then closes the popup.
 */
using UnityEngine;

class PremiumPackageResultParam : PopupParam
{
	private int m_inAppPurchaseKey;

	public PremiumPackageResultParam(PopupManager.PopupType popupType, int inAppPurchaseKey, Popup.Callback func)
		: base(popupType, func)
	{
		this.m_inAppPurchaseKey = inAppPurchaseKey;
	}

	public int inAppPurchaseKey { get { return this.m_inAppPurchaseKey; } }
}

public class PremiumPackageResultPopup : Popup
{
	public GameObject m_goBeginner;
	public GameObject m_goExpert;
	public PackageResultUI m_goPackageBeginner;
	public PackageResultUI m_goPackageExpert;

	public override void Init(int panelDepth, PopupParam param = null)
	{
		base.Init(panelDepth, param);

		this.InitUI();
		// The cast requires a PremiumPackageResultParam. Any key other than 1000 or 1001 leaves
		// both panels in whatever active state they already had.
		var p = (PremiumPackageResultParam)param;
		switch (p.inAppPurchaseKey)
		{
			case 1000:
				m_goBeginner.SetActive(true);
				m_goExpert.SetActive(false);
				break;
			case 1001:
				m_goBeginner.SetActive(false);
				m_goExpert.SetActive(true);
				break;
		}
	}

	void InitUI()
	{
		CSVInAppPurchaseInfo csvInfo;
		if (CSVManager.Inst.inAppPurchaseInfo.TryGetValue(1000, out csvInfo) == false)
		{
			Debug.LogError(string.Format("[Package] Invalid InAppPurchase Key:{0}", 1000));
		}
		// On a failed lookup the error is only logged, and Init still runs with the default value
		// of the out variable.
		m_goPackageBeginner.Init(csvInfo);

		if (CSVManager.Inst.inAppPurchaseInfo.TryGetValue(1001, out csvInfo) == false)
		{
			Debug.LogError(string.Format("[Package] Invalid InAppPurchase Key:{0}", 1001));
		}
		m_goPackageExpert.Init(csvInfo);
	}

	public void OnClickedGotoShop()
	{
		LobbyStage.Inst.SetPage(LobbyStage.Page.Shop, true);
		ClosePopup();
	}
}
