// Stand-in for the Unity engine's Component and Behaviour: the owner object, its transform, component lookups, the legacy shortcuts and the enabled flag.
namespace UnityEngine
{
	/// <summary>A part of a game object.</summary>
	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject
		{
			get { return m_GameObject; }
		}

		public Transform transform
		{
			get { return m_GameObject != null ? m_GameObject.m_Transform : null; }
		}

		/// <summary>The owner's name.</summary>
		public override string name
		{
			get { return m_GameObject != null ? m_GameObject.name : m_Name; }
			set
			{
				if (m_GameObject != null)
				{
					m_GameObject.name = value;
				}
				else
				{
					m_Name = value;
				}
			}
		}

		public string tag
		{
			get { return m_GameObject.tag; }
			set { m_GameObject.tag = value; }
		}

		public T GetComponent<T>() where T : Component
		{
			return m_GameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return m_GameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return m_GameObject.GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			return m_GameObject.GetComponentsInChildren<T>(includeInactive);
		}

		public Collider collider
		{
			get { return m_GameObject.collider; }
		}

		public Camera camera
		{
			get { return m_GameObject.camera; }
		}

		public Animation animation
		{
			get { return m_GameObject.animation; }
		}

		public Renderer renderer
		{
			get { return m_GameObject.renderer; }
		}

		public void SendMessage(string methodName)
		{
			m_GameObject.SendMessage(methodName);
		}

		public void SendMessage(string methodName, object value)
		{
			m_GameObject.SendMessage(methodName, value);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			m_GameObject.SendMessage(methodName, value, options);
		}

		/// <summary>Clears the run state a copy made by Instantiate must not share.</summary>
		internal virtual void ResetForCopy()
		{
		}

		/// <summary>Advances engine-side state (animation and sound clocks) by one frame.</summary>
		internal virtual void Tick(float deltaTime)
		{
		}
	}

	/// <summary>A component that can be switched on and off.</summary>
	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled != value)
				{
					m_Enabled = value;
					EnabledChanged();
				}
			}
		}

		internal virtual void EnabledChanged()
		{
		}
	}
}
