using UnityEngine;

/// <summary>
/// The holodeck screen (HolodeckRoomScreen), where completed challenges are replayed. It keeps the
/// label of the quadrant the replayed challenge belongs to ("Sector: Name"), which a red alert
/// started from the holodeck shows the planet name from. Empty until a challenge is chosen there.
/// </summary>
public class HolodeckMenuAction : MonoBehaviour
{
	/// <summary>
	/// The quadrant label of the challenge chosen on the holodeck.
	/// </summary>
	public static string quadrantLabel = string.Empty;
}
