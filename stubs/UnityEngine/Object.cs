// Stand-in for the Unity engine's Object: name, Destroy (deferred to the frame's end), Instantiate (deep copy), DontDestroyOnLoad, FindObject(s)OfType and the engine's null semantics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Base of everything the engine owns. A destroyed object compares equal to null.</summary>
	public class Object
	{
		internal string m_Name = "";
		internal bool m_Destroyed;

		/// <summary>The object's name (a component shares its game object's name).</summary>
		public virtual string name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		/// <summary>True while the object is alive (not destroyed).</summary>
		internal static bool IsAlive(Object o)
		{
			return !ReferenceEquals(o, null) && !o.m_Destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !IsAlive(a);
			bool bNull = !IsAlive(b);
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return IsAlive(o);
		}

		/// <summary>Destroys the object at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		/// <summary>Destroys the object once t seconds of game time have passed, at a frame's end.</summary>
		public static void Destroy(Object obj, float t)
		{
			if (IsAlive(obj))
			{
				EngineHost.ScheduleDestroy(obj, t);
			}
		}

		/// <summary>Old name of Destroy.</summary>
		public static void DestroyObject(Object obj)
		{
			Destroy(obj, 0f);
		}

		/// <summary>Keeps the object's root through level loads.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component)
			{
				go = ((Component)target).gameObject;
			}
			if (go != null)
			{
				go.m_KeepOnLoad = true;
			}
		}

		/// <summary>First component of type T on an active object of the scene, or null.</summary>
		public static T FindObjectOfType<T>() where T : Object
		{
			T[] all = FindObjectsOfType<T>();
			return all.Length > 0 ? all[0] : null;
		}

		/// <summary>Every component (or game object) of type T on the active objects of the scene.</summary>
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (GameObject go in EngineHost.SceneObjects())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				if (go is T)
				{
					found.Add((T)(Object)go);
				}
				foreach (Component c in go.m_Components)
				{
					if (c is T && IsAlive(c))
					{
						found.Add((T)(Object)c);
					}
				}
			}
			return found.ToArray();
		}

		/// <summary>Copies the object. A game object is copied with its whole hierarchy and components
		/// (references among them point to the copies); the copy is live in the scene.</summary>
		public static Object Instantiate(Object original)
		{
			if (!IsAlive(original))
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (go == null && comp == null)
			{
				Object copy = (Object)original.MemberwiseClone();
				copy.m_Name = original.m_Name + "(Clone)";
				return copy;
			}
			GameObject source = go != null ? go : comp.gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject rootCopy = CloneHierarchy(source, null, map);
			rootCopy.m_Name = source.m_Name + "(Clone)";
			foreach (Object o in map.Values)
			{
				if (o is Component)
				{
					Rewire(o, map);
				}
			}
			EngineHost.Register(rootCopy);
			EngineHost.Activate(rootCopy);
			return go != null ? (Object)rootCopy : map[comp];
		}

		/// <summary>Copies one game object and its children; map receives original to copy.</summary>
		private static GameObject CloneHierarchy(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = (GameObject)src.MemberwiseClone();
			copy.m_Components = new List<Component>();
			copy.m_IsAsset = false;
			copy.m_KeepOnLoad = false;
			map[src] = copy;
			foreach (Component c in src.m_Components)
			{
				if (!IsAlive(c))
				{
					continue;
				}
				Component cc = (Component)c.MemberwiseClone();
				cc.m_GameObject = copy;
				cc.ResetForCopy();
				copy.m_Components.Add(cc);
				map[c] = cc;
			}
			Transform t = (Transform)map[src.m_Transform];
			copy.m_Transform = t;
			t.m_Parent = parent;
			t.m_Children = new List<Transform>();
			if (parent != null)
			{
				parent.m_Children.Add(t);
			}
			foreach (Transform child in src.m_Transform.m_Children)
			{
				if (IsAlive(child))
				{
					CloneHierarchy(child.gameObject, t, map);
				}
			}
			return copy;
		}

		/// <summary>Points a copied component's references (fields, and the arrays and lists of its public
		/// fields) at the copies of the objects they referred to.</summary>
		private static void Rewire(Object copy, Dictionary<Object, Object> map)
		{
			for (Type type = copy.GetType(); type != null && type != typeof(Object); type = type.BaseType)
			{
				if (type == typeof(Transform) || type == typeof(Component))
				{
					continue;
				}
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = f.GetValue(copy);
					Object asObject = value as Object;
					if (!ReferenceEquals(asObject, null))
					{
						Object mapped;
						if (map.TryGetValue(asObject, out mapped))
						{
							f.SetValue(copy, mapped);
						}
						continue;
					}
					if (!f.IsPublic || value == null || value is string)
					{
						continue;
					}
					Array array = value as Array;
					if (array != null)
					{
						Array arrayCopy = (Array)array.Clone();
						RemapList(arrayCopy, map);
						f.SetValue(copy, arrayCopy);
					}
					else if (value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
					{
						IList listCopy = (IList)Activator.CreateInstance(value.GetType(), value);
						RemapList(listCopy, map);
						f.SetValue(copy, listCopy);
					}
				}
			}
		}

		/// <summary>An element of a serializable class (a kit's EventDelegate) is copied too, its references
		/// pointed at the copies, as the engine copies serialized data.</summary>
		private static void RemapList(IList list, Dictionary<Object, Object> map)
		{
			for (int i = 0; i < list.Count; i++)
			{
				Object o = list[i] as Object;
				Object mapped;
				if (!ReferenceEquals(o, null) && map.TryGetValue(o, out mapped))
				{
					list[i] = mapped;
				}
				else if (ReferenceEquals(o, null) && list[i] != null && list[i].GetType().IsClass && list[i].GetType().IsSerializable && !(list[i] is string))
				{
					list[i] = CopySerializable(list[i], map);
				}
			}
		}

		private static object CopySerializable(object item, Dictionary<Object, Object> map)
		{
			object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(item, null);
			foreach (FieldInfo f in copy.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				Object value = f.GetValue(copy) as Object;
				Object mapped;
				if (!ReferenceEquals(value, null) && map.TryGetValue(value, out mapped))
				{
					f.SetValue(copy, mapped);
				}
			}
			return copy;
		}
	}
}
