/// <summary>
/// The currency a resource room produces.
/// </summary>
public enum RESOURCETYPE
{
	COMMAND,
	POWER,
	RESEARCH
}
