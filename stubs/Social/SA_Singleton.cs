// Stand-in for Stan's Assets' SA_Singleton<T>: the one component of a kind, found in the scene or made on first use and kept across scenes.
using UnionAssets.FLE;
using UnityEngine;

/// <summary>
/// Base of Stan's Assets' singletons. instance is the T in the scene, or a new object holding one.
/// </summary>
public abstract class SA_Singleton<T> : EventDispatcher where T : MonoBehaviour
{
	private static T s_instance;

	public static T instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = UnityEngine.Object.FindObjectOfType<T>();
				if (s_instance == null)
				{
					GameObject holder = new GameObject(typeof(T).Name);
					s_instance = holder.AddComponent<T>();
					UnityEngine.Object.DontDestroyOnLoad(holder);
				}
			}
			return s_instance;
		}
	}
}
