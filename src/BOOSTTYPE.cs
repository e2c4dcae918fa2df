/// <summary>
/// The currencies a boost room raises in the resource rooms it boosts.
/// </summary>
public enum BOOSTTYPE
{
	COMMAND,
	POWER,
	RESEARCH,
	COMMANDANDPOWER,
	COMMANDANDRESEARCH,
	RESEARCHANDPOWER
}
