// Stand-in for the Orthello 2D sprite kit's OTAnimationFrameset: a named run of frames inside an animation.
using UnityEngine;

/// <summary>A named run of frames of an animation: either a range of its container's frames
/// (startFrame to endFrame) or a list of frame names.</summary>
[System.Serializable]
public class OTAnimationFrameset
{
	/// <summary>The frameset's name, which Play and GetFrameset look up.</summary>
	public string name = "";
	/// <summary>The container (atlas) the frames come from.</summary>
	public OTContainer container;
	/// <summary>The container index of the first frame (used when frameNames is empty).</summary>
	public int startFrame;
	/// <summary>The container index of the last frame; below startFrame runs backward.</summary>
	public int endFrame;
	/// <summary>The frames by name, in play order; when not empty they are used instead of the range.</summary>
	public string[] frameNames = new string[0];
	/// <summary>Plays forward and then back again.</summary>
	public bool pingPong;

	/// <summary>The number of frames in the set.</summary>
	public int frameCount
	{
		get
		{
			if (frameNames != null && frameNames.Length > 0)
			{
				return frameNames.Length;
			}
			return Mathf.Abs(endFrame - startFrame) + 1;
		}
	}

	/// <summary>A copy with its own frame name list.</summary>
	public OTAnimationFrameset Copy()
	{
		OTAnimationFrameset copy = (OTAnimationFrameset)MemberwiseClone();
		copy.frameNames = frameNames == null ? null : (string[])frameNames.Clone();
		return copy;
	}

	/// <summary>The container index of frame number i of the set (-1 when it is not found).</summary>
	public int ContainerFrameIndex(OTContainer frameContainer, int i)
	{
		if (frameNames != null && frameNames.Length > 0)
		{
			return frameContainer == null ? -1 : frameContainer.GetFrameIndex(frameNames[i]);
		}
		return endFrame >= startFrame ? startFrame + i : startFrame - i;
	}
}
