using System.Collections;

/// <summary>
/// An amount of each currency the game pays or earns: command, research, power, badges
/// (dilithium), points (xp), crew, and a time in seconds. It is a value: copies are independent,
/// a new or default Cost is all zero, and == compares every field.
/// </summary>
public struct Cost
{
	public int command;
	public int research;
	public int power;
	/// <summary>Premium currency (dilithium).</summary>
	public int badges;
	/// <summary>Experience points.</summary>
	public int points;
	public int crew;
	/// <summary>Duration in seconds.</summary>
	public int time;

	/// <summary>
	/// A cost of nothing. Each read gives a fresh value, so changing a copy never changes zero.
	/// </summary>
	public static Cost zero
	{
		get { return new Cost(); }
	}

	/// <summary>
	/// Reads a cost dict with the keys command, research, power, badges, points, crew and time.
	/// Values may be strings of digits or numbers (the game writes both into the data); a missing
	/// key, or a missing dict, counts as 0.
	/// </summary>
	public Cost(Hashtable costData)
	{
		command = HashTableRetrieval.GetInt(costData, "command");
		research = HashTableRetrieval.GetInt(costData, "research");
		power = HashTableRetrieval.GetInt(costData, "power");
		badges = HashTableRetrieval.GetInt(costData, "badges");
		points = HashTableRetrieval.GetInt(costData, "points");
		crew = HashTableRetrieval.GetInt(costData, "crew");
		time = HashTableRetrieval.GetInt(costData, "time");
	}

	/// <summary>
	/// The cost as a dict of the same keys the constructor reads, each value a string of digits,
	/// so new Cost(c.GetHashtable()) == c.
	/// </summary>
	public Hashtable GetHashtable()
	{
		Hashtable costData = new Hashtable();
		costData.Add("command", command.ToString());
		costData.Add("research", research.ToString());
		costData.Add("power", power.ToString());
		costData.Add("badges", badges.ToString());
		costData.Add("points", points.ToString());
		costData.Add("crew", crew.ToString());
		costData.Add("time", time.ToString());
		return costData;
	}

	/// <summary>
	/// Both amounts together, field by field (rewards add up this way).
	/// </summary>
	public static Cost operator +(Cost a, Cost b)
	{
		Cost sum = new Cost();
		sum.command = a.command + b.command;
		sum.research = a.research + b.research;
		sum.power = a.power + b.power;
		sum.badges = a.badges + b.badges;
		sum.points = a.points + b.points;
		sum.crew = a.crew + b.crew;
		sum.time = a.time + b.time;
		return sum;
	}

	public static bool operator ==(Cost a, Cost b)
	{
		return a.command == b.command && a.research == b.research && a.power == b.power && a.badges == b.badges
			&& a.points == b.points && a.crew == b.crew && a.time == b.time;
	}

	public static bool operator !=(Cost a, Cost b)
	{
		return !(a == b);
	}

	public override bool Equals(object obj)
	{
		return obj is Cost && this == (Cost)obj;
	}

	public override int GetHashCode()
	{
		return ((((((command * 31 + research) * 31 + power) * 31 + badges) * 31 + points) * 31 + crew) * 31) + time;
	}
}
