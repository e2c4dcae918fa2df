// Stand-in for the Unity engine's player loop: the host (start program, tests) runs frames with it and sends it
// pause, focus, quit and input; it keeps the scene's objects and runs their messages, coroutines, Invoke timers and
// trigger contacts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>The player loop. RunFrame runs one frame: a pending level load, Start, Update, Invoke timers,
	/// coroutines, animation and sound clocks, LateUpdate, destruction, end-of-frame coroutines; then Time
	/// advances by FrameStep (times timeScale).</summary>
	public static class EngineHost
	{
		/// <summary>Seconds of game time one frame lasts (before Time.timeScale).</summary>
		public static float FrameStep = 1f / 30f;
		/// <summary>Set by Application.Quit and Quit.</summary>
		public static bool QuitRequested;
		/// <summary>The URLs Application.OpenURL was asked to open, oldest first.</summary>
		public static readonly List<string> OpenedUrls = new List<string>();
		/// <summary>Exceptions thrown by scripts the loop called (logged and swallowed, as the engine does).</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();
		/// <summary>Raised during a level load (index, name), after the old scene's objects are gone and before
		/// OnLevelWasLoaded: the host makes the new scene's objects here. Reset clears the subscribers.</summary>
		public static event Action<int, string> LevelLoaded;

		private static List<GameObject> s_Objects = new List<GameObject>();
		private static List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		private static List<Component> s_Ticking = new List<Component>();
		private static List<Coroutine> s_Coroutines = new List<Coroutine>();
		private static List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		private static List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
		private static Dictionary<Type, Dictionary<string, MethodInfo[]>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
		private static int s_PendingLevel = -1;
		private static AsyncOperation s_PendingOperation;
		private static bool s_InEndOfFrame;
		private static bool s_QuitSent;

		private sealed class InvokeEntry
		{
			public MonoBehaviour owner;
			public string method;
			public float due;
			public float repeat;
			public bool cancelled;
		}

		// ---- the host's side ----

		/// <summary>Runs one frame.</summary>
		public static void RunFrame()
		{
			Time.s_FrameCount++;
			Input.NextFrame();
			if (s_PendingLevel >= 0 && (s_PendingOperation == null || s_PendingOperation.allowSceneActivation))
			{
				int level = s_PendingLevel;
				AsyncOperation op = s_PendingOperation;
				s_PendingLevel = -1;
				s_PendingOperation = null;
				LoadLevelNow(level);
				if (op != null)
				{
					op.m_IsDone = true;
				}
			}
			RunStarts();
			foreach (MonoBehaviour b in s_Behaviours.ToArray())
			{
				if (Runs(b) && b.m_Started)
				{
					CallMessage(b, "Update", null, false);
				}
			}
			RunInvokes();
			RunCoroutines(false);
			RunTriggers();
			float dt = Time.deltaTime;
			foreach (Component c in s_Ticking.ToArray())
			{
				Behaviour bh = c as Behaviour;
				if (Object.IsAlive(c) && c.gameObject.activeInHierarchy && (bh == null || bh.m_Enabled))
				{
					c.Tick(dt);
				}
			}
			foreach (MonoBehaviour b in s_Behaviours.ToArray())
			{
				if (Runs(b) && b.m_Started)
				{
					CallMessage(b, "LateUpdate", null, false);
				}
			}
			ProcessDestroys();
			s_InEndOfFrame = true;
			RunCoroutines(true);
			s_InEndOfFrame = false;
			ProcessDestroys();
			s_Objects.RemoveAll(o => o.m_Destroyed);
			s_Behaviours.RemoveAll(b => b.m_Destroyed);
			s_Ticking.RemoveAll(c => c.m_Destroyed);
			Time.s_Time += dt;
		}

		/// <summary>Sends OnApplicationPause(paused) to the scripts of active objects.</summary>
		public static void SendPause(bool paused)
		{
			Broadcast("OnApplicationPause", paused, true);
		}

		/// <summary>Sends OnApplicationFocus(focused) to the scripts of active objects.</summary>
		public static void SendFocus(bool focused)
		{
			Broadcast("OnApplicationFocus", focused, true);
		}

		/// <summary>Ends the run: sends OnApplicationQuit once and sets QuitRequested.</summary>
		public static void Quit()
		{
			QuitRequested = true;
			if (!s_QuitSent)
			{
				s_QuitSent = true;
				Broadcast("OnApplicationQuit", null, false);
			}
		}

		/// <summary>Queues one frame of input holding these touches (the first also drives the mouse).</summary>
		public static void QueueTouch(params Touch[] touches)
		{
			Input.Enqueue(touches, KeyCode.None);
		}

		/// <summary>Queues a tap at a screen position: a frame with the touch (and mouse button) going down, then one
		/// with it going up.</summary>
		public static void QueueClick(Vector2 screenPos)
		{
			Touch down = new Touch();
			down.position = screenPos;
			down.phase = TouchPhase.Began;
			down.tapCount = 1;
			Touch up = down;
			up.phase = TouchPhase.Ended;
			QueueTouch(down);
			QueueTouch(up);
		}

		/// <summary>Queues one frame in which the key goes down.</summary>
		public static void QueueKey(KeyCode key)
		{
			Input.Enqueue(new Touch[0], key);
		}

		/// <summary>Destroys every object (scripts get OnDisable/OnDestroy), drops coroutines, timers, queued input,
		/// a pending load and the LevelLoaded subscribers, and sets Time back to 0.</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (Object.IsAlive(go) && ReferenceEquals(go.m_Transform.m_Parent, null))
				{
					DestroyNow(go);
				}
			}
			s_Objects.Clear();
			s_Behaviours.Clear();
			s_Ticking.Clear();
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_Destroys.Clear();
			s_Touching.Clear();
			s_PendingLevel = -1;
			s_PendingOperation = null;
			s_QuitSent = false;
			QuitRequested = false;
			OpenedUrls.Clear();
			Exceptions.Clear();
			LevelLoaded = null;
			Application.s_LoadedLevel = 0;
			Time.s_Time = 0f;
			Time.s_FrameCount = 0;
			Time.timeScale = 1f;
			Input.Clear();
		}

		// ---- the scene ----

		/// <summary>Adds an object and everything below it to the scene.</summary>
		internal static void Register(GameObject root)
		{
			s_Objects.Add(root);
			foreach (Component c in root.m_Components)
			{
				Track(c);
			}
			foreach (Transform child in root.m_Transform.m_Children)
			{
				Register(child.gameObject);
			}
		}

		private static void Track(Component c)
		{
			if (c is MonoBehaviour)
			{
				s_Behaviours.Add((MonoBehaviour)c);
			}
			if (c is Animation || c is Animator || c is AudioSource)
			{
				s_Ticking.Add(c);
			}
		}

		/// <summary>The live objects of the scene (safe to add objects while walking).</summary>
		internal static IEnumerable<GameObject> SceneObjects()
		{
			for (int i = 0; i < s_Objects.Count; i++)
			{
				if (!s_Objects[i].m_Destroyed)
				{
					yield return s_Objects[i];
				}
			}
		}

		/// <summary>A component was added to a scene object: a script on an active object wakes now.</summary>
		internal static void ComponentAdded(Component c)
		{
			Track(c);
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && c.gameObject.activeInHierarchy)
			{
				AwakeAndEnable(b);
			}
		}

		/// <summary>The object became active in the hierarchy: Awake (first time) and OnEnable below it.</summary>
		internal static void Activate(GameObject go)
		{
			if (!go.activeInHierarchy)
			{
				return;
			}
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (Object.IsAlive(b) && go.activeInHierarchy)
				{
					AwakeAndEnable(b);
				}
			}
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
			{
				Activate(child.gameObject);
			}
		}

		/// <summary>The object became inactive: OnDisable below it, and its coroutines stop.</summary>
		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (Object.IsAlive(b))
				{
					Disable(b);
					StopCoroutines(b);
				}
			}
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
			{
				Deactivate(child.gameObject);
			}
		}

		private static void AwakeAndEnable(MonoBehaviour b)
		{
			if (!b.m_Awoken)
			{
				b.m_Awoken = true;
				CallMessage(b, "Awake", null, false);
			}
			if (Object.IsAlive(b) && b.gameObject.activeInHierarchy)
			{
				Enable(b);
			}
		}

		internal static void Enable(MonoBehaviour b)
		{
			if (b.m_Enabled && !b.m_EnableCalled)
			{
				b.m_EnableCalled = true;
				CallMessage(b, "OnEnable", null, false);
			}
		}

		internal static void Disable(MonoBehaviour b)
		{
			if (b.m_EnableCalled)
			{
				b.m_EnableCalled = false;
				CallMessage(b, "OnDisable", null, false);
			}
		}

		private static bool Runs(MonoBehaviour b)
		{
			return !b.m_Destroyed && b.m_Enabled && b.m_GameObject.activeInHierarchy;
		}

		private static void RunStarts()
		{
			bool any = true;
			while (any)
			{
				any = false;
				foreach (MonoBehaviour b in s_Behaviours.ToArray())
				{
					if (!b.m_Started && b.m_Awoken && Runs(b))
					{
						b.m_Started = true;
						any = true;
						bool found;
						IEnumerator routine = Call(b, "Start", null, false, out found) as IEnumerator;
						if (routine != null)
						{
							StartCoroutine(b, routine);
						}
					}
				}
			}
		}

		private static void Broadcast(string message, object arg, bool hasArg)
		{
			foreach (MonoBehaviour b in s_Behaviours.ToArray())
			{
				if (!b.m_Destroyed && b.m_GameObject.activeInHierarchy)
				{
					CallMessage(b, message, arg, hasArg);
				}
			}
		}

		// ---- triggers ----

		private static HashSet<KeyValuePair<Collider, Collider>> s_Touching = new HashSet<KeyValuePair<Collider, Collider>>();

		/// <summary>OnTriggerEnter(other) to the scripts of both objects when two enabled boxes of active objects
		/// come to overlap, one of them a trigger and one of the two objects with a Rigidbody, as the engine's
		/// physics sends it.</summary>
		private static void RunTriggers()
		{
			List<BoxCollider> boxes = new List<BoxCollider>();
			List<BoxCollider> triggers = new List<BoxCollider>();
			HashSet<GameObject> bodies = new HashSet<GameObject>();
			foreach (GameObject go in SceneObjects())
			{
				if (go.activeInHierarchy)
				{
					foreach (Component c in go.m_Components)
					{
						BoxCollider box = c as BoxCollider;
						if (box != null && box.enabled && !box.m_Destroyed)
						{
							boxes.Add(box);
							if (box.isTrigger)
							{
								triggers.Add(box);
							}
						}
						if (c is Rigidbody)
						{
							bodies.Add(go);
						}
					}
				}
			}
			HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();
			foreach (BoxCollider a in triggers)
			{
				foreach (BoxCollider b in boxes)
				{
					if (a == b || (b.isTrigger && touching.Contains(new KeyValuePair<Collider, Collider>(b, a))))
					{
						continue;
					}
					if ((bodies.Contains(a.gameObject) || bodies.Contains(b.gameObject)) && Overlap(a, b))
					{
						KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(a, b);
						touching.Add(pair);
						if (!s_Touching.Contains(pair) && !s_Touching.Contains(new KeyValuePair<Collider, Collider>(b, a)))
						{
							SendTrigger(a.gameObject, b);
							SendTrigger(b.gameObject, a);
						}
					}
				}
			}
			s_Touching = touching;
		}

		private static void SendTrigger(GameObject go, Collider other)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && Runs(b))
				{
					CallMessage(b, "OnTriggerEnter", other, true);
				}
			}
		}

		/// <summary>Whether the world boxes of two colliders overlap (in x and y; depth is not compared, as
		/// the game's 2D scenes stack their objects in z).</summary>
		private static bool Overlap(BoxCollider a, BoxCollider b)
		{
			Vector3 pa = a.transform.position, sa = a.transform.lossyScale;
			Vector3 pb = b.transform.position, sb = b.transform.lossyScale;
			float ax = pa.x + a.center.x * sa.x, ay = pa.y + a.center.y * sa.y;
			float bx = pb.x + b.center.x * sb.x, by = pb.y + b.center.y * sb.y;
			return Math.Abs(ax - bx) * 2f <= Math.Abs(a.size.x * sa.x) + Math.Abs(b.size.x * sb.x)
				&& Math.Abs(ay - by) * 2f <= Math.Abs(a.size.y * sa.y) + Math.Abs(b.size.y * sb.y);
		}

		// ---- destruction ----

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			s_Destroys.Add(new KeyValuePair<Object, float>(obj, Time.s_Time + delay));
		}

		private static void ProcessDestroys()
		{
			List<KeyValuePair<Object, float>> due = new List<KeyValuePair<Object, float>>();
			s_Destroys.RemoveAll(p =>
			{
				if (p.Value <= Time.s_Time)
				{
					due.Add(p);
					return true;
				}
				return false;
			});
			foreach (KeyValuePair<Object, float> p in due)
			{
				DestroyNow(p.Key);
			}
		}

		private static void DestroyNow(Object obj)
		{
			if (!Object.IsAlive(obj))
			{
				return;
			}
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (go != null)
			{
				List<GameObject> tree = new List<GameObject>();
				Subtree(go, tree);
				if (go.activeInHierarchy)
				{
					foreach (GameObject o in tree)
					{
						foreach (MonoBehaviour b in Behaviours(o))
						{
							Disable(b);
						}
					}
				}
				foreach (GameObject o in tree)
				{
					foreach (MonoBehaviour b in Behaviours(o))
					{
						if (b.m_Awoken)
						{
							CallMessage(b, "OnDestroy", null, false);
						}
					}
				}
				Transform parent = go.m_Transform.m_Parent;
				if (!ReferenceEquals(parent, null))
				{
					parent.m_Children.Remove(go.m_Transform);
				}
				foreach (GameObject o in tree)
				{
					o.m_Destroyed = true;
					foreach (Component c in o.m_Components)
					{
						c.m_Destroyed = true;
					}
				}
			}
			else if (comp is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed.");
			}
			else if (comp != null)
			{
				MonoBehaviour b = comp as MonoBehaviour;
				if (b != null)
				{
					Disable(b);
					if (b.m_Awoken)
					{
						CallMessage(b, "OnDestroy", null, false);
					}
				}
				if (comp.m_GameObject != null)
				{
					comp.m_GameObject.m_Components.Remove(comp);
				}
				comp.m_Destroyed = true;
			}
			else
			{
				obj.m_Destroyed = true;
			}
		}

		private static void Subtree(GameObject go, List<GameObject> tree)
		{
			tree.Add(go);
			foreach (Transform child in go.m_Transform.m_Children)
			{
				Subtree(child.gameObject, tree);
			}
		}

		private static List<MonoBehaviour> Behaviours(GameObject go)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (Component c in go.m_Components)
			{
				if (c is MonoBehaviour && !c.m_Destroyed)
				{
					list.Add((MonoBehaviour)c);
				}
			}
			return list;
		}

		// ---- levels ----

		/// <summary>Loads the level at the start of the next frame; op (if any) reports when it is done.</summary>
		internal static void RequestLoad(int level, AsyncOperation op)
		{
			s_PendingLevel = level;
			s_PendingOperation = op;
		}

		private static void LoadLevelNow(int level)
		{
			List<GameObject> kept = new List<GameObject>();
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (go.m_KeepOnLoad && !go.m_Destroyed)
				{
					kept.Add(go);
				}
			}
			foreach (GameObject go in kept)
			{
				if (!ReferenceEquals(go.m_Transform.m_Parent, null))
				{
					go.m_Transform.parent = null;
				}
			}
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (!go.m_Destroyed && !go.m_KeepOnLoad && ReferenceEquals(go.m_Transform.m_Parent, null))
				{
					DestroyNow(go);
				}
			}
			Application.s_LoadedLevel = level;
			Action<int, string> handler = LevelLoaded;
			if (handler != null)
			{
				handler(level, Application.loadedLevelName);
			}
			Broadcast("OnLevelWasLoaded", level, true);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine();
			co.m_Owner = owner;
			co.m_Routine = routine;
			s_Coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine co in s_Coroutines)
			{
				if (routine != null && co.m_Owner == owner && co.m_Routine == routine)
				{
					co.m_Stopped = true;
				}
			}
		}

		private static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in s_Coroutines)
			{
				if (ReferenceEquals(co.m_Owner, owner))
				{
					co.m_Stopped = true;
				}
			}
		}

		/// <summary>Runs the coroutine to its next yield and notes what it waits for.</summary>
		private static void Step(Coroutine co)
		{
			bool more;
			try
			{
				more = co.m_Routine.MoveNext();
			}
			catch (Exception e)
			{
				Report(e);
				more = false;
			}
			if (!more)
			{
				co.m_Done = true;
				return;
			}
			object wait = co.m_Routine.Current;
			co.m_Wait = wait;
			co.m_YieldFrame = Time.s_FrameCount;
			if (wait is WaitForSeconds)
			{
				co.m_ResumeTime = Time.s_Time + ((WaitForSeconds)wait).m_Seconds;
			}
			else if (wait is WaitForEndOfFrame)
			{
				co.m_EndOfFrame = s_InEndOfFrame ? Time.s_FrameCount + 1 : Time.s_FrameCount;
			}
			else if (wait is IEnumerator)
			{
				co.m_Wait = StartCoroutine(co.m_Owner, (IEnumerator)wait);
			}
		}

		private static bool Ready(Coroutine co, bool endOfFrame)
		{
			object wait = co.m_Wait;
			if (wait is WaitForEndOfFrame)
			{
				return endOfFrame && Time.s_FrameCount >= co.m_EndOfFrame;
			}
			if (endOfFrame || Time.s_FrameCount <= co.m_YieldFrame)
			{
				return false;
			}
			if (wait is WaitForSeconds)
			{
				return Time.s_Time >= co.m_ResumeTime;
			}
			if (wait is Coroutine)
			{
				return ((Coroutine)wait).m_Done;
			}
			if (wait is WWW)
			{
				return ((WWW)wait).isDone;
			}
			if (wait is AsyncOperation)
			{
				return ((AsyncOperation)wait).isDone;
			}
			return true;
		}

		private static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (!co.m_Done && !co.m_Stopped && Object.IsAlive(co.m_Owner) && Ready(co, endOfFrame))
				{
					Step(co);
				}
			}
			s_Coroutines.RemoveAll(co => co.m_Done || co.m_Stopped || !Object.IsAlive(co.m_Owner));
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
		{
			InvokeEntry e = new InvokeEntry();
			e.owner = owner;
			e.method = method;
			e.due = Time.s_Time + delay;
			e.repeat = repeat;
			s_Invokes.Add(e);
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			foreach (InvokeEntry e in s_Invokes)
			{
				if (ReferenceEquals(e.owner, owner) && (method == null || e.method == method))
				{
					e.cancelled = true;
				}
			}
			s_Invokes.RemoveAll(e => e.cancelled);
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			foreach (InvokeEntry e in s_Invokes)
			{
				if (ReferenceEquals(e.owner, owner) && !e.cancelled && e.method == method)
				{
					return true;
				}
			}
			return false;
		}

		private static void RunInvokes()
		{
			foreach (InvokeEntry e in s_Invokes.ToArray())
			{
				if (e.cancelled || !Object.IsAlive(e.owner))
				{
					e.cancelled = true;
					continue;
				}
				if (Time.s_Time >= e.due)
				{
					if (e.repeat > 0f)
					{
						e.due += e.repeat;
					}
					else
					{
						e.cancelled = true;
					}
					CallMessage(e.owner, e.method, null, false);
				}
			}
			s_Invokes.RemoveAll(e => e.cancelled);
		}

		// ---- messages ----

		/// <summary>Calls the named method (any access) on the script; false if it has none.</summary>
		internal static bool CallMessage(MonoBehaviour b, string name, object arg, bool hasArg)
		{
			bool found;
			Call(b, name, arg, hasArg, out found);
			return found;
		}

		/// <summary>Calls the named method and returns its result (null if it has none).</summary>
		internal static object CallMethod(MonoBehaviour b, string name, object arg, bool hasArg)
		{
			bool found;
			return Call(b, name, arg, hasArg, out found);
		}

		/// <summary>Calls name(arg) when the script has it and arg fits, else name(); a thrown exception is
		/// reported and swallowed.</summary>
		private static object Call(MonoBehaviour b, string name, object arg, bool hasArg, out bool found)
		{
			MethodInfo[] methods = Methods(b.GetType(), name);
			MethodInfo chosen = null;
			object[] args = null;
			if (hasArg)
			{
				foreach (MethodInfo m in methods)
				{
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg)))
					{
						chosen = m;
						args = new object[] { arg };
						break;
					}
				}
			}
			if (chosen == null)
			{
				foreach (MethodInfo m in methods)
				{
					if (m.GetParameters().Length == 0)
					{
						chosen = m;
						break;
					}
				}
			}
			found = chosen != null;
			if (chosen == null)
			{
				return null;
			}
			try
			{
				return chosen.Invoke(b, args);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException ?? e);
			}
			return null;
		}

		/// <summary>The methods of that name a script type declares or inherits from its own classes.</summary>
		private static MethodInfo[] Methods(Type type, string name)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!s_Methods.TryGetValue(type, out byName))
			{
				byName = new Dictionary<string, MethodInfo[]>();
				s_Methods[type] = byName;
			}
			MethodInfo[] methods;
			if (!byName.TryGetValue(name, out methods))
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == name && !m.IsGenericMethodDefinition)
						{
							list.Add(m);
						}
					}
				}
				methods = list.ToArray();
				byName[name] = methods;
			}
			return methods;
		}

		private static void Report(Exception e)
		{
			Exceptions.Add(e);
			Debug.LogError(e.ToString());
		}
	}
}
