// Stand-in for the Orthello 2D sprite kit's OTContainer: a named source of sprite frames (an atlas) that
// sprites and animations take their frames from.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A container of frames, found by OT.ContainerByName under its game object's name. A container
/// with no frame data of its own stands for one the scene holds: it keeps every frame asked of it by name,
/// in the order asked.</summary>
public class OTContainer : MonoBehaviour
{
	/// <summary>One frame of a container.</summary>
	public struct Frame
	{
		/// <summary>The frame's name (the atlas key without its image extension).</summary>
		public string name;
		/// <summary>The frame's size in pixels (the untrimmed source size).</summary>
		public Vector2 size;
		/// <summary>The frame's index in its container.</summary>
		public int index;
		/// <summary>The container the frame belongs to.</summary>
		public OTContainer container;
	}

	/// <summary>For a container standing for a scene atlas: the size in pixels of its frames' images, as
	/// the scene's atlas has them (zero: not known).</summary>
	public Vector2 sceneFrameSize;

	/// <summary>The frames, in container order.</summary>
	protected List<Frame> m_Frames = new List<Frame>();
	/// <summary>The container's texture.</summary>
	protected Texture m_Texture;

	public OTContainer()
	{
		OT.RegisterContainer(this);
	}

	void Awake()
	{
		OT.RegisterContainer(this);
	}

	void OnDestroy()
	{
		OT.UnregisterContainer(this);
	}

	/// <summary>A copy made by Instantiate gets its own frames.</summary>
	internal override void ResetForCopy()
	{
		base.ResetForCopy();
		List<Frame> frames = new List<Frame>();
		foreach (Frame frame in m_Frames)
		{
			Frame copy = frame;
			copy.container = this;
			frames.Add(copy);
		}
		m_Frames = frames;
	}

	/// <summary>The texture the frames are cut from.</summary>
	public Texture texture
	{
		get { return m_Texture; }
	}

	/// <summary>True once the frames can be used.</summary>
	public bool isReady
	{
		get { return LoadFrames(); }
	}

	/// <summary>The number of frames.</summary>
	public int frameCount
	{
		get
		{
			LoadFrames();
			return m_Frames.Count;
		}
	}

	/// <summary>The frame at that index (an empty frame when there is none).</summary>
	public Frame GetFrame(int index)
	{
		LoadFrames();
		if (index < 0 || index >= m_Frames.Count)
		{
			return new Frame { index = -1 };
		}
		return m_Frames[index];
	}

	/// <summary>The index of the frame of that name, or -1.</summary>
	public int GetFrameIndex(string frameName)
	{
		LoadFrames();
		string key = StripImageExtension(frameName);
		for (int i = 0; i < m_Frames.Count; i++)
		{
			if (m_Frames[i].name == key)
			{
				return i;
			}
		}
		if (key != null && !HasFrameData())
		{
			m_Frames.Add(new Frame { name = key, size = Vector2.zero, index = m_Frames.Count, container = this });
			return m_Frames.Count - 1;
		}
		return -1;
	}

	/// <summary>The frame of that name (an empty frame when there is none).</summary>
	public Frame FrameByName(string frameName)
	{
		return GetFrame(GetFrameIndex(frameName));
	}

	/// <summary>Reads the frames from the container's data if that is pending; false if the data is bad.</summary>
	protected virtual bool LoadFrames()
	{
		return true;
	}

	/// <summary>True when the frames come from the container's own data, not from the scene.</summary>
	protected virtual bool HasFrameData()
	{
		return false;
	}

	/// <summary>A frame key without its image file extension ("room_1.png" gives "room_1").</summary>
	protected static string StripImageExtension(string frameName)
	{
		if (frameName == null)
		{
			return null;
		}
		string[] extensions = { ".png", ".jpg", ".jpeg" };
		foreach (string extension in extensions)
		{
			if (frameName.EndsWith(extension, System.StringComparison.OrdinalIgnoreCase))
			{
				return frameName.Substring(0, frameName.Length - extension.Length);
			}
		}
		return frameName;
	}
}
