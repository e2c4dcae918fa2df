/*
 * Holds one value of any type in a mutable reference wrapper.
 */
using UnityEngine;
internal class ValueObject
{
	public object val;

	public ValueObject ()
	{
	}

	public ValueObject (object aVal)
	{
		val = aVal;
	}
}
