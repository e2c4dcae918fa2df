// Stand-in for Prime31 Google In-App Billing's GooglePurchase: one purchase of a product.
/// <summary>
/// A purchase of one product.
/// </summary>
public class GooglePurchase
{
	/// The product bought.
	public string productId;

	public GooglePurchase(string productId)
	{
		this.productId = productId;
	}

	public override string ToString()
	{
		return "<GooglePurchase> productId: " + productId;
	}
}
