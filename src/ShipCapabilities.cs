using System.Collections;

/// <summary>
/// A ship capability (group "oc9") that helps in challenges. Built from an entity with the keys
/// code, label, description, type (the challenge types it works in, separated by commas),
/// is_default (true when every ship has it), earningType (what it gives: "DamageBar+",
/// "Additional Icons", "Timer", "ChallengePoint%", "TUDamage", "CargoCommad", ...), and the
/// numbers earning, powerIcon and duration.
/// </summary>
public class ShipCapabilities
{
	public string code;
	public string label;
	public string description;
	/// <summary>Challenge type names separated by commas.</summary>
	public string type;
	public bool is_default;
	public string earningType;
	public int earning;
	public int powerIcon;
	public int duration;

	public ShipCapabilities(Hashtable capabilityData)
	{
		code = HashTableRetrieval.GetString(capabilityData, "code");
		label = HashTableRetrieval.GetString(capabilityData, "label");
		description = HashTableRetrieval.GetString(capabilityData, "description");
		type = HashTableRetrieval.GetString(capabilityData, "type") ?? string.Empty;
		is_default = HashTableRetrieval.GetBool(capabilityData, "is_default");
		earningType = HashTableRetrieval.GetString(capabilityData, "earningType");
		earning = HashTableRetrieval.GetInt(capabilityData, "earning");
		powerIcon = HashTableRetrieval.GetInt(capabilityData, "powerIcon");
		duration = HashTableRetrieval.GetInt(capabilityData, "duration");
	}
}
