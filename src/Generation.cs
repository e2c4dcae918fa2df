using System.Collections;

/// <summary>
/// A uniform generation (group "oc89"): the uniform each officer post wears, and the crew's.
/// Built from an entity with the keys code and captain, communication, counselor, engineering,
/// helmsman, medical, science, security, crewUniformCode, each the full code of a uniform
/// entity (see Uniform). A missing entity (null) gives a generation with no code and no uniforms.
/// </summary>
public class Generation
{
	public string code;
	public Uniform captain;
	public Uniform communication;
	public Uniform counselor;
	public Uniform engineering;
	public Uniform helmsman;
	public Uniform medical;
	public Uniform science;
	public Uniform security;
	public Uniform crewUniformCode;

	public Generation(Hashtable generationData)
	{
		if (generationData == null)
		{
			return;
		}
		code = HashTableRetrieval.GetString(generationData, "code");
		captain = ReadUniform(generationData, "captain");
		communication = ReadUniform(generationData, "communication");
		counselor = ReadUniform(generationData, "counselor");
		engineering = ReadUniform(generationData, "engineering");
		helmsman = ReadUniform(generationData, "helmsman");
		medical = ReadUniform(generationData, "medical");
		science = ReadUniform(generationData, "science");
		security = ReadUniform(generationData, "security");
		crewUniformCode = ReadUniform(generationData, "crewUniformCode");
	}

	/// <summary>
	/// The uniform the code under key names, or null when the key is blank or names no entity.
	/// </summary>
	private static Uniform ReadUniform(Hashtable generationData, string key)
	{
		Hashtable uniformData = HashTableRetrieval.GetHashTableFromStringCode(HashTableRetrieval.GetString(generationData, key));
		return uniformData == null ? null : new Uniform(uniformData);
	}
}
