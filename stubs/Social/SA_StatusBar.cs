// Stand-in for Stan's Assets' SA_StatusBar: a one-line status text, written to the console.
using UnityEngine;

/// <summary>
/// The status line Stan's Assets' samples draw on screen; here each new text goes to the console.
/// </summary>
public class SA_StatusBar
{
	private static string s_text = string.Empty;

	public static string text
	{
		get { return s_text; }
		set
		{
			s_text = value;
			Debug.Log("Status: " + value);
		}
	}
}
