/// <summary>
/// A plain data row for one in-app purchase item: sale and original counts and prices in several
/// currencies, shop placement, sprite names and store keys, with strings starting empty rather than
/// null.
/// </summary>
public class CSVInAppPurchaseInfo
{
	public int key;
	public string name = string.Empty;
	public int itemCategory;
	public int itemIdx;
	public int shopOrder;
	public int count;
	public int originCount;
	public int salePlusPercent;
	public bool showShop;
	public int priceWon;
	public int originPriceWon;
	public float priceDollar;
	public float originPriceDollar;
	public float priceChina;
	public float originPriceChina;
	public int priceCash;
	public string spriteName = string.Empty;
	public string spriteGlowName = string.Empty;
	public int nameKey;
	public string googleKey = string.Empty;
	public string iOSKey = string.Empty;
}
