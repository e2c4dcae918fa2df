// Stand-in for the Orthello 2D sprite kit's OTSprite: a sprite showing one frame of its container, with its
// size, position, depth, tint and alpha kept on it and on its transform as the kit does.
using UnityEngine;

/// <summary>A sprite: shows frame frameIndex of spriteContainer. Its position and depth are its local x, y
/// and z, its size is its local x and y scale; nothing is drawn.</summary>
public class OTSprite : MonoBehaviour
{
	/// <summary>The sprite's size as last set (the x and y local scale).</summary>
	public Vector2 _size = Vector2.one;

	private OTContainer m_SpriteContainer;
	private int m_iFrameIndex;
	private string m_strFrameName;
	private Vector2 m_v2AppliedSize = Vector2.one;
	private Vector2 m_v2Position;
	private int m_iDepth;
	private float m_fAlpha = 1;
	private Color m_TintColor = Color.white;
	private float m_fRotation;
	private bool m_bCollidable;
	private bool m_bDraggable;
	private Texture m_Texture;

	/// <summary>Adds the mesh renderer every kit sprite is drawn with.</summary>
	protected virtual void Awake()
	{
		if (GetComponent<MeshRenderer>() == null)
		{
			gameObject.AddComponent<MeshRenderer>();
		}
	}

	/// <summary>Applies a size written straight to _size.</summary>
	protected virtual void Update()
	{
		if (_size != m_v2AppliedSize)
		{
			size = _size;
		}
	}

	/// <summary>The container (atlas) the frames come from.</summary>
	public OTContainer spriteContainer
	{
		get { return m_SpriteContainer; }
		set { m_SpriteContainer = value; }
	}

	/// <summary>The index of the shown frame in the container.</summary>
	public int frameIndex
	{
		get { return m_iFrameIndex; }
		set
		{
			m_iFrameIndex = value;
			m_strFrameName = null;
			FitCollider();
		}
	}

	/// <summary>The name of the shown frame; setting it shows the container's frame of that name.</summary>
	public string frameName
	{
		get
		{
			if (m_strFrameName != null || m_SpriteContainer == null)
			{
				return m_strFrameName;
			}
			return m_SpriteContainer.GetFrame(m_iFrameIndex).name;
		}
		set
		{
			int index = m_SpriteContainer == null ? -1 : m_SpriteContainer.GetFrameIndex(value);
			if (index >= 0)
			{
				m_iFrameIndex = index;
				m_strFrameName = null;
				FitCollider();
			}
			else
			{
				m_strFrameName = value;
			}
		}
	}

	/// <summary>The sprite's size: its local x and y scale.</summary>
	public Vector2 size
	{
		get { return _size; }
		set
		{
			_size = value;
			m_v2AppliedSize = value;
			Vector3 scale = transform.localScale;
			transform.localScale = new Vector3(value.x, value.y, scale.z);
		}
	}

	/// <summary>The sprite's position in its parent: its local x and y.</summary>
	public Vector2 position
	{
		get { return m_v2Position; }
		set
		{
			m_v2Position = value;
			Vector3 local = transform.localPosition;
			transform.localPosition = new Vector3(value.x, value.y, local.z);
		}
	}

	/// <summary>The sprite's position in the world: its world x and y.</summary>
	public Vector2 worldPosition
	{
		get { return new Vector2(transform.position.x, transform.position.y); }
		set
		{
			Vector3 world = transform.position;
			transform.position = new Vector3(value.x, value.y, world.z);
			Vector3 local = transform.localPosition;
			m_v2Position = new Vector2(local.x, local.y);
		}
	}

	/// <summary>The drawing depth (lower is nearer): the local z.</summary>
	public int depth
	{
		get { return m_iDepth; }
		set
		{
			m_iDepth = value;
			Vector3 local = transform.localPosition;
			transform.localPosition = new Vector3(local.x, local.y, value);
		}
	}

	/// <summary>The opacity, 0 to 1.</summary>
	public float alpha
	{
		get { return m_fAlpha; }
		set { m_fAlpha = value; }
	}

	/// <summary>The colour the frame is tinted with.</summary>
	public Color tintColor
	{
		get { return m_TintColor; }
		set { m_TintColor = value; }
	}

	/// <summary>The rotation in degrees.</summary>
	public float rotation
	{
		get { return m_fRotation; }
		set { m_fRotation = value; }
	}

	/// <summary>The texture the sprite is drawn from.</summary>
	public Texture texture
	{
		get { return m_Texture; }
		set { m_Texture = value; }
	}

	/// <summary>The material of the sprite's renderer.</summary>
	public Material material
	{
		get
		{
			MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
			return meshRenderer == null ? null : meshRenderer.material;
		}
	}

	/// <summary>Whether the sprite takes hits: a box collider is added and switched on or off.</summary>
	public bool collidable
	{
		get { return m_bCollidable; }
		set
		{
			m_bCollidable = value;
			BoxCollider box = GetComponent<BoxCollider>();
			if (value && box == null)
			{
				box = gameObject.AddComponent<BoxCollider>();
			}
			if (box != null)
			{
				box.enabled = value;
			}
			FitCollider();
		}
	}

	/// <summary>The kit draws a frame's image at its size in pixels, scaled by the sprite's size; a
	/// collidable sprite's box covers that image (known here for the scene's atlases that give it).</summary>
	private void FitCollider()
	{
		BoxCollider box = m_bCollidable ? GetComponent<BoxCollider>() : null;
		Vector2 image = m_SpriteContainer != null ? m_SpriteContainer.sceneFrameSize : Vector2.zero;
		if (box != null && image.x > 0f && image.y > 0f)
		{
			box.size = new Vector3(image.x, image.y, 1f);
		}
	}

	/// <summary>Whether the sprite may be dragged.</summary>
	public bool draggable
	{
		get { return m_bDraggable; }
		set { m_bDraggable = value; }
	}
}
