// Stand-in for Prime31 Google In-App Billing's GoogleSkuInfo: a product's store details.
/// <summary>
/// A product as the store lists it.
/// </summary>
public class GoogleSkuInfo
{
	/// The product's id.
	public string productId;
	/// The price as the store shows it, e.g. "$0.99".
	public string price;
	/// The ISO 4217 code of the price's currency.
	public string priceCurrencyCode;

	public override string ToString()
	{
		return "<GoogleSkuInfo> productId: " + productId + ", price: " + price + ", priceCurrencyCode: " + priceCurrencyCode;
	}
}
