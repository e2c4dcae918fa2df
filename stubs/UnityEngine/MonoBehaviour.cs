// Stand-in for the Unity engine's MonoBehaviour: the base of game scripts, with coroutines and Invoke timers run by the player loop (EngineHost).
using System.Collections;

namespace UnityEngine
{
	/// <summary>A script. The player loop finds its Awake, OnEnable, Start, Update, ... by name.</summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken;
		internal bool m_Started;
		/// <summary>OnEnable has run and OnDisable not since.</summary>
		internal bool m_EnableCalled;

		internal override void ResetForCopy()
		{
			m_Awoken = false;
			m_Started = false;
			m_EnableCalled = false;
		}

		internal override void EnabledChanged()
		{
			if (m_Awoken && m_GameObject != null && m_GameObject.activeInHierarchy)
			{
				if (m_Enabled)
				{
					EngineHost.Enable(this);
				}
				else
				{
					EngineHost.Disable(this);
				}
			}
		}

		/// <summary>Runs the routine to its first yield now, then on from frame to frame (refused, as by the engine,
		/// on an inactive object).</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (m_GameObject == null || !m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			return EngineHost.StartCoroutine(this, routine);
		}

		/// <summary>Starts the coroutine method of that name.</summary>
		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		/// <summary>Starts the coroutine method of that name with one argument.</summary>
		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator routine = EngineHost.CallMethod(this, methodName, value, value != null) as IEnumerator;
			return routine != null ? StartCoroutine(routine) : null;
		}

		/// <summary>Stops this behaviour's coroutine running that routine.</summary>
		public void StopCoroutine(IEnumerator routine)
		{
			EngineHost.StopCoroutine(this, routine);
		}

		/// <summary>Calls the method of that name after time seconds.</summary>
		public void Invoke(string methodName, float time)
		{
			EngineHost.AddInvoke(this, methodName, time, -1f);
		}

		/// <summary>Calls the method of that name after time seconds, then every repeatRate seconds.</summary>
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			EngineHost.AddInvoke(this, methodName, time, repeatRate);
		}

		/// <summary>Cancels every pending Invoke of this behaviour.</summary>
		public void CancelInvoke()
		{
			EngineHost.CancelInvoke(this, null);
		}

		public void CancelInvoke(string methodName)
		{
			EngineHost.CancelInvoke(this, methodName);
		}

		public bool IsInvoking(string methodName)
		{
			return EngineHost.IsInvoking(this, methodName);
		}
	}
}
