using System.Collections;

/// <summary>
/// A hint shown to an idle player (group "oc121"). Built from an entity with the keys hintType
/// (which situation it is for, as HintLoopManager names them, e.g. "NewAssignment"), title and
/// description.
/// </summary>
public class HintLoops
{
	public string hintType;
	public string title;
	public string description;

	public HintLoops(Hashtable hintData)
	{
		hintType = HashTableRetrieval.GetString(hintData, "hintType");
		title = HashTableRetrieval.GetString(hintData, "title");
		description = HashTableRetrieval.GetString(hintData, "description");
	}
}
