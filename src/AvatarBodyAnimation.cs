using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Which frameset of an avatar's body atlas plays each animation. Read once from the animations
/// (group "oc60"): an entity with a "bodyAnimation" value maps its key ("o638") to that frameset code,
/// so the frameset played is atlas name + "_" + code + "_0_0". The idle animations o135 and o637 need one.
/// </summary>
public class AvatarBodyAnimation
{
	private static AvatarBodyAnimation m_ptrIAvatarBodyAnimation;

	/// <summary>Frameset code by animation code.</summary>
	public Dictionary<string, string> animationCodes;

	private AvatarBodyAnimation()
	{
		animationCodes = new Dictionary<string, string>();
		Hashtable animations = ((Hashtable)MainDriver.g_hashEntityGroups["oc60"])["entities"] as Hashtable;
		foreach (string key in animations.Keys)
		{
			string framesetCode = HashTableRetrieval.GetString(animations[key] as Hashtable, "bodyAnimation");
			if (framesetCode != null && framesetCode.Trim().Length > 0)
			{
				animationCodes[key] = framesetCode.Trim();
			}
		}
	}

	public static AvatarBodyAnimation SharedInstance()
	{
		if (m_ptrIAvatarBodyAnimation == null)
		{
			m_ptrIAvatarBodyAnimation = new AvatarBodyAnimation();
		}
		return m_ptrIAvatarBodyAnimation;
	}
}
