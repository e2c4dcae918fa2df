using System.Collections;

/// <summary>
/// A series pack sold in the store (group "oc128"). Built from an entity with the keys
/// iapidentifier (the store product id), code, packName and iapCost (the price shown).
/// </summary>
public class ShipPackPurchasesStructsInfo
{
	/// <summary>The store product id, trimmed as purchases report it.</summary>
	public string iapidentifier;
	public string code;
	public string packName;
	/// <summary>The price shown (data key "iapCost").</summary>
	public string iapcost;

	public ShipPackPurchasesStructsInfo(Hashtable packData)
	{
		iapidentifier = HashTableRetrieval.GetString(packData, "iapidentifier").Trim();
		code = HashTableRetrieval.GetString(packData, "code");
		packName = HashTableRetrieval.GetString(packData, "packName");
		iapcost = HashTableRetrieval.GetString(packData, "iapCost");
	}
}
