// Stand-in for the Unity engine's GameObject: components, activity, layer and tag, Find by name or path (a scene placeholder when nothing is there) and the legacy component shortcuts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>How SendMessage treats an object with no receiver.</summary>
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	/// <summary>An object of the scene: a transform and a list of components.</summary>
	public sealed class GameObject : Object
	{
		internal List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		/// <summary>An asset (prefab): not in the scene, never updated; Instantiate makes a live copy.</summary>
		internal bool m_IsAsset;
		/// <summary>Stands for an object the scene (or a prefab) holds: missing children and components
		/// are made when looked up.</summary>
		internal bool m_IsPlaceholder;
		internal bool m_KeepOnLoad;
		private int m_Layer;
		private string m_Tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, false)
		{
		}

		private GameObject(string name, bool asset)
		{
			m_Name = name;
			m_IsAsset = asset;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			if (!asset)
			{
				EngineHost.Register(this);
			}
		}

		/// <summary>A prefab placeholder for the asset loaders: not in the scene; GetComponent adds what is asked.</summary>
		internal static GameObject CreateAsset(string name)
		{
			GameObject go = new GameObject(name, true);
			go.m_IsPlaceholder = true;
			return go;
		}

		/// <summary>A blank placeholder child under parent (or a scene root when parent is null).</summary>
		internal static GameObject CreatePlaceholder(string name, Transform parent)
		{
			bool asset = parent != null && parent.gameObject.m_IsAsset;
			GameObject go = new GameObject(name, asset);
			go.m_IsPlaceholder = true;
			if (parent != null)
			{
				go.m_Layer = parent.gameObject.m_Layer;
				go.m_Transform.m_Parent = parent;
				parent.m_Children.Add(go.m_Transform);
			}
			return go;
		}

		public Transform transform
		{
			get { return m_Transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public int layer
		{
			get { return m_Layer; }
			set { m_Layer = value; }
		}

		public string tag
		{
			get { return m_Tag; }
			set { m_Tag = value; }
		}

		public bool activeSelf
		{
			get { return m_ActiveSelf; }
		}

		/// <summary>Active itself and under active parents, and in the scene.</summary>
		public bool activeInHierarchy
		{
			get
			{
				if (m_IsAsset || !m_ActiveSelf)
				{
					return false;
				}
				Transform parent = m_Transform.m_Parent;
				return ReferenceEquals(parent, null) || parent.gameObject.activeInHierarchy;
			}
		}

		/// <summary>Activates or deactivates the object; behaviours below get Awake/OnEnable or OnDisable.</summary>
		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value)
			{
				return;
			}
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			bool now = activeInHierarchy;
			if (was != now)
			{
				if (now)
				{
					EngineHost.Activate(this);
				}
				else
				{
					EngineHost.Deactivate(this);
				}
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		internal Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			if (!m_IsAsset)
			{
				EngineHost.ComponentAdded(c);
			}
			return c;
		}

		/// <summary>The first component of type T; on a placeholder a missing one is added.</summary>
		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		internal Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
			{
				if (type.IsInstanceOfType(c) && IsAlive(c))
				{
					return c;
				}
			}
			if (m_IsPlaceholder && IsAlive(this))
			{
				Type concrete = ConcreteType(type);
				if (concrete != null)
				{
					return AddComponent(concrete);
				}
			}
			return null;
		}

		/// <summary>The type a placeholder gets when asked for type (a plain collider is a box, a plain renderer a sprite renderer).</summary>
		private static Type ConcreteType(Type type)
		{
			if (type == typeof(Collider))
			{
				return typeof(BoxCollider);
			}
			if (type == typeof(Renderer))
			{
				return typeof(SpriteRenderer);
			}
			if (type.IsAbstract || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour))
			{
				return null;
			}
			return type;
		}

		/// <summary>The first T on this object or an active child. On a placeholder an inactive one will do,
		/// and with none at all the placeholder gets one.</summary>
		public T GetComponentInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			Collect(this, false, true, found);
			if (found.Count == 0 && m_IsPlaceholder)
			{
				Collect(this, true, true, found);
				if (found.Count == 0)
				{
					return GetComponent<T>();
				}
			}
			return found.Count > 0 ? found[0] : null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return GetComponentsInChildren<T>(false);
		}

		/// <summary>Every T on this object and below, depth first; inactive objects only when asked.</summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			List<T> found = new List<T>();
			Collect(this, includeInactive, false, found);
			return found.ToArray();
		}

		private static void Collect<T>(GameObject go, bool includeInactive, bool firstOnly, List<T> found) where T : Component
		{
			if (!includeInactive && !go.activeInHierarchy)
			{
				return;
			}
			foreach (Component c in go.m_Components)
			{
				if (c is T && IsAlive(c))
				{
					found.Add((T)c);
					if (firstOnly)
					{
						return;
					}
				}
			}
			foreach (Transform child in go.m_Transform.m_Children)
			{
				Collect(child.gameObject, includeInactive, firstOnly, found);
				if (firstOnly && found.Count > 0)
				{
					return;
				}
			}
		}

		public Collider collider
		{
			get { return GetComponent<Collider>(); }
		}

		public Camera camera
		{
			get { return GetComponent<Camera>(); }
		}

		public Animation animation
		{
			get { return GetComponent<Animation>(); }
		}

		public AudioSource audio
		{
			get { return GetComponent<AudioSource>(); }
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		/// <summary>Calls methodName on every MonoBehaviour of the object.</summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in m_Components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (IsAlive(b))
				{
					received |= EngineHost.CallMessage(b, methodName, value, value != null);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		/// <summary>The object at a name or a path "A/B/C"; what the scene lacks is made as a placeholder there.</summary>
		public static GameObject Find(string name)
		{
			string[] parts = name.Trim('/').Split('/');
			// Objects named like the first part: active before inactive, roots before children.
			List<GameObject> candidates = new List<GameObject>();
			List<int> ranks = new List<int>();
			foreach (GameObject go in EngineHost.SceneObjects())
			{
				if (go.m_Name == parts[0])
				{
					int rank = (go.activeInHierarchy ? 0 : 2) + (ReferenceEquals(go.m_Transform.m_Parent, null) ? 0 : 1);
					int at = ranks.FindLastIndex(r => r <= rank) + 1;
					candidates.Insert(at, go);
					ranks.Insert(at, rank);
				}
			}
			string rest = string.Join("/", parts, 1, parts.Length - 1);
			foreach (GameObject go in candidates)
			{
				Transform found = rest.Length == 0 ? go.m_Transform : go.m_Transform.FindExisting(rest);
				if (found != null)
				{
					return found.gameObject;
				}
			}
			foreach (GameObject go in candidates)
			{
				if (go.m_IsPlaceholder)
				{
					Transform made = go.m_Transform.Find(rest);
					return made != null ? made.gameObject : null;
				}
			}
			if (candidates.Count > 0)
			{
				return null;
			}
			GameObject root = CreatePlaceholder(parts[0], null);
			Transform path = rest.Length == 0 ? root.m_Transform : root.m_Transform.Find(rest);
			return path != null ? path.gameObject : null;
		}

		/// <summary>The first active object with the tag, or null.</summary>
		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject go in EngineHost.SceneObjects())
			{
				if (go.m_Tag == tag && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}

		/// <summary>A new object with a mesh renderer (and a box collider for a cube).</summary>
		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject go = new GameObject(type.ToString());
			go.AddComponent<MeshRenderer>();
			if (type == PrimitiveType.Cube)
			{
				go.AddComponent<BoxCollider>();
			}
			return go;
		}
	}
}
