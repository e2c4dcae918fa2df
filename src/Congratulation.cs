/// <summary>
/// One reward screen waiting to be shown by LevelManager: a level up, an unlocked VIP, a finished
/// assignment or another reward.
/// </summary>
public class Congratulation
{
	public ECongratulationType congratulationType;
	/// <summary>The level just completed, for a level up.</summary>
	public LevelArrayStructs levelArray;
	/// <summary>The currencies awarded.</summary>
	public Cost costValues;
	/// <summary>An officer awarded, or null.</summary>
	public Avatar officerReward;
	/// <summary>Set (even empty) when a VIP panel is shown; null otherwise.</summary>
	public string vipImagePath;
	public string vipName;
	/// <summary>Prefab name under UI/Prefabs/Powers/ of an icon to show, or null.</summary>
	public string animPath;
}
