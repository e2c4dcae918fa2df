using System.Collections;

/// <summary>
/// An alien's entity (group oc100), also the look of an alien officer. Keys: "isHumanoid" (drawn
/// with a body and a head rather than one sprite), "uniformCode" (the "ocN-oM" code of the uniform a
/// humanoid wears, or empty for none) and "headCode" (the "ocN-oM" code of the head atlas, or empty
/// to use the alien's own code).
/// </summary>
public class AvatarAlienInfo : AvatarInfo
{
	public bool isHumanoid;
	public Uniform uniformCode;
	public string headCode;

	public AvatarAlienInfo(Hashtable data) : base(data)
	{
		isHumanoid = HashTableRetrieval.GetBool(data, "isHumanoid");
		headCode = HashTableValues.GetText(data, "headCode");
		string uniform = HashTableValues.GetText(data, "uniformCode").Trim();
		uniformCode = uniform.Length > 0 ? new Uniform(HashTableRetrieval.GetHashTableFromStringCode(uniform)) : null;
	}
}
