using UnityEngine;

/// <summary>
/// The officers screen (OfficerClickPanel). ShowOfficerAvatars draws a picture of the officer
/// assigned at each rank in the rank's slot, the same way the sick bay screen draws its officers:
/// a copy of the avatar, standing, without its collider, task loader or notification icon.
/// RestoreAllAvatars takes the pictures away again when the screen is left.
/// </summary>
public class OfficersMenuAction : MonoBehaviour
{
	/// <summary>The ranks in slot order: slot 1 captain ... slot 8 counselor (as the name labels of OfficersItem).</summary>
	private static readonly EOfficerRank[] SLOT_RANKS = new EOfficerRank[]
	{
		EOfficerRank.captain,
		EOfficerRank.firstofficer,
		EOfficerRank.medical,
		EOfficerRank.engineer,
		EOfficerRank.helmsman,
		EOfficerRank.security,
		EOfficerRank.comm,
		EOfficerRank.counselor
	};

	private const string AVATAR_PANEL_PATH = "CenterPannel/AvatarPannel";

	private static OfficersMenuAction m_ptrIInstance = null;

	void Awake()
	{
		m_ptrIInstance = this;
	}

	/// <summary>
	/// Draws the assigned officers in their rank slots; an empty rank leaves its slot empty.
	/// </summary>
	public void ShowOfficerAvatars()
	{
		m_ptrIInstance = this;
		RemoveAvatarImages();

		Transform avatarParent = transform.FindChild(AVATAR_PANEL_PATH);
		for (int slot = 1; slot <= SLOT_RANKS.Length; slot++)
		{
			Avatar officer = Avatar.GetAssignedOfficerAtRank(SLOT_RANKS[slot - 1]);
			if (officer != null)
			{
				// Slots are 168 apart, slot 1 at x = -557, as on the sick bay screen.
				DisplayAvatar(-725 + (slot * 168), avatarParent, officer);
			}
		}
	}

	/// <summary>
	/// Takes the officer pictures off the officers screen.
	/// </summary>
	public static void RestoreAllAvatars()
	{
		if (m_ptrIInstance != null)
		{
			m_ptrIInstance.RemoveAvatarImages();
		}
	}

	private void DisplayAvatar(int posX, Transform avatarParent, Avatar officer)
	{
		officer.SaveStateToHolder();
		// The live avatar is put on the UI layer and stood still only while it is copied.
		officer.ChangeAvatarLayer(officer.GetAvatarGameObject().transform, LayerMask.NameToLayer("NGUI"));
		officer.SetState(E_AVATAR_STATES.STATE_INACTIVE);

		GameObject avatarImage = Instantiate(officer.GetAvatarGameObject()) as GameObject;
		avatarImage.name = "AvatarImage";
		avatarImage.SetActive(true);

		Transform quickTaskLoader = avatarImage.transform.FindChild("QuickTaskLoader");
		if (quickTaskLoader != null)
		{
			Destroy(quickTaskLoader.gameObject);
		}
		Transform notificationIcon = avatarImage.transform.FindChild("NotificationIcon");
		if (notificationIcon != null)
		{
			Destroy(notificationIcon.gameObject);
		}
		Destroy(avatarImage.collider);

		avatarImage.transform.parent = avatarParent;
		avatarImage.transform.localPosition = new Vector3(posX, 140, -50);
		avatarImage.transform.localScale = new Vector3(4, 4, 4);

		officer.RestoreToPreviousState();
	}

	private void RemoveAvatarImages()
	{
		Transform avatarParent = transform.FindChild(AVATAR_PANEL_PATH);
		if (avatarParent == null)
		{
			return;
		}
		for (int i = avatarParent.childCount - 1; i >= 0; i--)
		{
			Transform child = avatarParent.GetChild(i);
			if (child.name == "AvatarImage")
			{
				// Unparented now, so a new set drawn in the same frame does not count the old one.
				child.parent = null;
				Destroy(child.gameObject);
			}
		}
	}
}
