using System.Collections;

/// <summary>
/// A power purchase for dilithium (group "oc81"): the same entity as a CommandPurchaseInfo
/// (convertCost and the cost rows { level_id, cost }).
/// </summary>
public class PowerInfo : CommandPurchaseInfo
{
	public PowerInfo(Hashtable purchaseData) : base(purchaseData)
	{
	}
}
