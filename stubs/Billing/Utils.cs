// Stand-in for Prime31's Utils: logs an object (a list item by item) to the console.
using System.Collections;
using System.Text;
using UnityEngine;

namespace Prime31
{
	/// <summary>
	/// Prime31's helpers; the game uses the logger.
	/// </summary>
	public class Utils
	{
		/// Logs the object; a list is logged with each item on its own line.
		public static void logObject(object obj)
		{
			IEnumerable list = obj as IEnumerable;
			if (list == null || obj is string)
			{
				Debug.Log(obj == null ? "null" : obj.ToString());
				return;
			}
			StringBuilder text = new StringBuilder("[");
			foreach (object item in list)
			{
				text.Append("\n\t").Append(item == null ? "null" : item.ToString());
			}
			text.Append("\n]");
			Debug.Log(text.ToString());
		}
	}
}
