// Stand-in for the UI kit's EventDelegate: a call to a named method of a script, kept in lists such as a button's onClick.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

/// Calls its target's method by name (public or not, no parameters), as the kit does.
[Serializable]
public class EventDelegate
{
	MonoBehaviour mTarget;
	string mMethodName;
	MethodInfo mMethod;

	/// A call to target.methodName().
	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	/// The script whose method is called.
	public MonoBehaviour target
	{
		get { return mTarget; }
	}

	/// Name of the method called.
	public string methodName
	{
		get { return mMethodName; }
	}

	/// True while the target exists (not destroyed) and a method name is set.
	public bool isValid
	{
		get { return mTarget != null && !string.IsNullOrEmpty(mMethodName); }
	}

	/// Calls the method; false if the delegate is not valid or the target has no such method.
	public bool Execute()
	{
		if (!isValid)
		{
			return false;
		}
		if (mMethod == null)
		{
			mMethod = FindMethod(mTarget.GetType(), mMethodName);
			if (mMethod == null)
			{
				Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType());
				return false;
			}
		}
		try
		{
			mMethod.Invoke(mTarget, null);
		}
		catch (TargetInvocationException e)
		{
			ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		}
		return true;
	}

	/// Runs every delegate of the list in order. A handler may change the list while it runs:
	/// the walk goes on by index over the list as it then is.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
		{
			return;
		}
		for (int i = 0; i < list.Count; ++i)
		{
			EventDelegate del = list[i];
			if (del != null)
			{
				del.Execute();
			}
		}
	}

	/// The parameterless instance method of that name, looked up from the type down to its bases.
	static MethodInfo FindMethod(Type type, string name)
	{
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (Type t = type; t != null; t = t.BaseType)
		{
			MethodInfo method = t.GetMethod(name, flags, null, Type.EmptyTypes, null);
			if (method != null)
			{
				return method;
			}
		}
		return null;
	}
}
