// Stand-in for the Unity engine's Animation (with AnimationState) and Animator: no curves are applied, but clips,
// states, play time and parameters are kept, a playing clip sends its events as it reaches them, and a state stops
// once its clip's length has passed (unless it loops or clamps). On a scene or prefab placeholder, a clip asked for
// by name is taken to exist.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Play state of one clip in an Animation.</summary>
	public sealed class AnimationState
	{
		internal bool m_Playing;
		/// Held at its end (ClampForever) with its events sent; setting the time lets it go.
		internal bool m_Held;
		private float m_Time;

		public string name { get; internal set; }
		public AnimationClip clip { get; internal set; }

		public float time
		{
			get { return m_Time; }
			set { m_Time = value; m_Held = false; }
		}
		public float speed { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }

		public float length
		{
			get { return clip != null ? clip.length : 0f; }
		}
	}

	/// <summary>Legacy clip player.</summary>
	public class Animation : Behaviour
	{
		private Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
		private AnimationClip m_Clip;

		/// <summary>The default clip; a placeholder's is a blank clip named after the object.</summary>
		public AnimationClip clip
		{
			get
			{
				if (m_Clip == null && gameObject != null && gameObject.m_IsPlaceholder)
				{
					m_Clip = State(gameObject.name, true).clip;
				}
				return m_Clip;
			}
			set { m_Clip = value; }
		}

		public WrapMode wrapMode { get; set; }

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in m_States.Values)
				{
					if (s.m_Playing)
					{
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>The state of the clip of that name, or null.</summary>
		public AnimationState this[string name]
		{
			get { return State(name, false); }
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState s = new AnimationState();
			s.name = newName;
			s.clip = clip;
			m_States[newName] = s;
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState s = State(name, false);
			return s != null ? s.clip : null;
		}

		/// <summary>Plays the default clip.</summary>
		public bool Play()
		{
			AnimationClip c = clip;
			if (c == null)
			{
				return false;
			}
			if (!m_States.ContainsKey(c.name))
			{
				AddClip(c, c.name);
			}
			return Play(c.name);
		}

		/// <summary>Plays the clip of that name from its start (or from the time set on a stopped state).</summary>
		public bool Play(string animation)
		{
			AnimationState s = State(animation, false);
			if (s == null)
			{
				return false;
			}
			foreach (AnimationState other in m_States.Values)
			{
				if (other != s)
				{
					other.m_Playing = false;
				}
			}
			s.m_Playing = true;
			return true;
		}

		public bool IsPlaying(string name)
		{
			AnimationState s;
			return m_States.TryGetValue(name, out s) && s.m_Playing;
		}

		public void Stop()
		{
			foreach (AnimationState s in m_States.Values)
			{
				s.m_Playing = false;
				s.time = 0f;
			}
		}

		public void Stop(string name)
		{
			AnimationState s;
			if (m_States.TryGetValue(name, out s))
			{
				s.m_Playing = false;
				s.time = 0f;
			}
		}

		/// <summary>The state of that name; on a placeholder (or when make is set) a missing one is made with a blank clip.</summary>
		private AnimationState State(string name, bool make)
		{
			AnimationState s;
			if (!m_States.TryGetValue(name, out s) && (make || (gameObject != null && gameObject.m_IsPlaceholder)))
			{
				AnimationClip blank = new AnimationClip();
				blank.name = name;
				AddClip(blank, name);
				s = m_States[name];
			}
			return s;
		}

		internal override void ResetForCopy()
		{
			Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
			foreach (KeyValuePair<string, AnimationState> p in m_States)
			{
				AnimationState s = new AnimationState();
				s.name = p.Value.name;
				s.clip = p.Value.clip;
				s.speed = p.Value.speed;
				s.wrapMode = p.Value.wrapMode;
				states[p.Key] = s;
			}
			m_States = states;
		}

		/// <summary>Advances the playing states and sends the events they pass; one that does not loop or clamp
		/// stops at its end.</summary>
		internal override void Tick(float deltaTime)
		{
			// an event's method may play or add clips
			foreach (AnimationState s in new List<AnimationState>(m_States.Values))
			{
				if (!s.m_Playing)
				{
					continue;
				}
				float from = s.time;
				bool held = s.m_Held;
				s.time += deltaTime * s.speed;
				float to = s.time;
				WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : (wrapMode != WrapMode.Default ? wrapMode : (s.clip != null ? s.clip.wrapMode : WrapMode.Default));
				bool ended = s.speed >= 0f ? s.time >= s.length : s.time <= 0f;
				if (ended && mode == WrapMode.ClampForever)
				{
					s.time = s.speed >= 0f ? s.length : 0f;
					s.m_Held = true;
				}
				else if (ended && (mode == WrapMode.Default || mode == WrapMode.Once))
				{
					s.m_Playing = false;
					s.time = 0f;
				}
				else if (ended && s.length > 0f)
				{
					s.time = s.speed >= 0f ? s.time % s.length : s.length + s.time % s.length;
				}
				if (s.clip != null && !held)
				{
					s.clip.SendEvents(gameObject, from, to, ended);
				}
			}
		}
	}

	/// <summary>State-machine animator; keeps the parameters it is given. A bool parameter turning true enters the
	/// state the host gave for it, whose clip plays once and sends its events.</summary>
	public class Animator : Behaviour
	{
		private readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
		private readonly HashSet<string> m_Triggers = new HashSet<string>();
		private readonly Dictionary<string, AnimationClip> m_States = new Dictionary<string, AnimationClip>();
		private AnimationClip m_Playing;
		private float m_Time;

		/// <summary>Not the engine's: the clip of the state the bool parameter leads to, as the scene's
		/// controller holds it.</summary>
		public void AddState(string parameter, AnimationClip clip)
		{
			m_States[parameter] = clip;
		}

		public void SetBool(string name, bool value)
		{
			bool was;
			AnimationClip clip;
			if (value && !(m_Bools.TryGetValue(name, out was) && was) && m_States.TryGetValue(name, out clip))
			{
				m_Playing = clip;
				m_Time = 0f;
			}
			m_Bools[name] = value;
		}

		/// <summary>Advances the state's clip and sends the events it passes.</summary>
		internal override void Tick(float deltaTime)
		{
			AnimationClip clip = m_Playing;
			if (clip == null)
			{
				return;
			}
			float from = m_Time;
			m_Time += deltaTime;
			bool ended = m_Time >= clip.length;
			if (ended)
			{
				m_Playing = null;
			}
			clip.SendEvents(gameObject, from, m_Time, ended);
		}

		public void SetTrigger(string name)
		{
			m_Triggers.Add(name);
		}
	}
}
