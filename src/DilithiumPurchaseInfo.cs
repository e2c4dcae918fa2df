using System.Collections;

/// <summary>
/// A dilithium pack sold in the store (group "oc82"). Built from an entity with the keys
/// iapidentifier (the store product id), code, categoryCode, name, convertCost (the price shown)
/// and value (the dilithium it gives, a whole number).
/// </summary>
public class DilithiumPurchaseInfo
{
	/// <summary>The store product id, trimmed as purchases report it.</summary>
	public string iapidentifier;
	public string code;
	public string categoryCode;
	public string name;
	/// <summary>The price shown when no localised price is known.</summary>
	public string convertCost;
	/// <summary>The dilithium the pack gives.</summary>
	public string value;

	public DilithiumPurchaseInfo(Hashtable packData)
	{
		iapidentifier = HashTableRetrieval.GetString(packData, "iapidentifier").Trim();
		code = HashTableRetrieval.GetString(packData, "code");
		categoryCode = HashTableRetrieval.GetString(packData, "categoryCode");
		name = HashTableRetrieval.GetString(packData, "name");
		convertCost = HashTableRetrieval.GetString(packData, "convertCost");
		value = HashTableRetrieval.GetString(packData, "value");
	}
}
