using System.Collections;

/// <summary>
/// A trait of an officer ("officerTraits" of an officer entity) or one a mission favours or fears
/// (MissionInfo's modifier lists); each list names trait entities by their "ocN-oM" codes. Two
/// trait records are the same trait when their codes are equal, which is how a mission matches an
/// officer's traits.
/// </summary>
public class OfficerTraits
{
	public string code;
	public string label;
	public string traitDescription;

	public OfficerTraits(Hashtable data)
	{
		code = HashTableValues.GetText(data, "code");
		label = HashTableValues.GetText(data, "label");
		traitDescription = HashTableValues.GetText(data, "traitDescription");
	}

	public static bool operator ==(OfficerTraits a, OfficerTraits b)
	{
		if (object.ReferenceEquals(a, null) || object.ReferenceEquals(b, null))
		{
			return object.ReferenceEquals(a, b);
		}
		return a.code == b.code;
	}

	public static bool operator !=(OfficerTraits a, OfficerTraits b)
	{
		return !(a == b);
	}
}
