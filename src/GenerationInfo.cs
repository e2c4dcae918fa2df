using System.Collections;

/// <summary>
/// A uniform generation sold in the store (group "oc89"). Built from an entity with the keys
/// iapidentifier (the store product id), code, packageName and convertCost (the price shown).
/// </summary>
public class GenerationInfo
{
	/// <summary>The store product id, trimmed as purchases report it.</summary>
	public string iapidentifier;
	public string code;
	public string packageName;
	public string convertCost;

	public GenerationInfo(Hashtable generationData)
	{
		iapidentifier = HashTableRetrieval.GetString(generationData, "iapidentifier").Trim();
		code = HashTableRetrieval.GetString(generationData, "code");
		packageName = HashTableRetrieval.GetString(generationData, "packageName");
		convertCost = HashTableRetrieval.GetString(generationData, "convertCost");
	}
}
