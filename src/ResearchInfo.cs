using System.Collections;

/// <summary>
/// A research purchase for dilithium (group "oc80"): the same entity as a CommandPurchaseInfo
/// (convertCost and the cost rows { level_id, cost }).
/// </summary>
public class ResearchInfo : CommandPurchaseInfo
{
	public ResearchInfo(Hashtable purchaseData) : base(purchaseData)
	{
	}
}
