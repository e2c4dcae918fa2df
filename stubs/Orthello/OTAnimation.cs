// Stand-in for the Orthello 2D sprite kit's OTAnimation: a named set of framesets played at a frame rate.
using UnityEngine;

/// <summary>An animation: framesets played at fps frames a second. OT.AnimationByName finds it by its
/// game object's name.</summary>
public class OTAnimation : MonoBehaviour
{
	/// <summary>The animation's framesets.</summary>
	public OTAnimationFrameset[] framesets = new OTAnimationFrameset[0];
	/// <summary>Frames played a second.</summary>
	public float fps = 30;

	public OTAnimation()
	{
		OT.RegisterAnimation(this);
	}

	void Awake()
	{
		OT.RegisterAnimation(this);
	}

	void OnDestroy()
	{
		OT.UnregisterAnimation(this);
	}

	/// <summary>A copy made by Instantiate gets its own framesets, as the engine copies serialized data.</summary>
	internal override void ResetForCopy()
	{
		base.ResetForCopy();
		if (framesets == null)
		{
			return;
		}
		OTAnimationFrameset[] copies = new OTAnimationFrameset[framesets.Length];
		for (int i = 0; i < framesets.Length; i++)
		{
			copies[i] = framesets[i] == null ? null : framesets[i].Copy();
		}
		framesets = copies;
	}

	/// <summary>The frameset of that name, or null.</summary>
	public OTAnimationFrameset GetFrameset(string framesetName)
	{
		if (framesets == null)
		{
			return null;
		}
		for (int i = 0; i < framesets.Length; i++)
		{
			if (framesets[i] != null && framesets[i].name == framesetName)
			{
				return framesets[i];
			}
		}
		return null;
	}
}
