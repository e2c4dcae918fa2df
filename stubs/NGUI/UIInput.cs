// Stand-in for the UI kit's UIInput: a text field the player types into.
using UnityEngine;

/// Keeps the text typed (or set) and the colour of the text while typing.
public class UIInput : MonoBehaviour
{
	string mValue = "";

	/// Colour of the text while the field is selected.
	public Color activeTextColor = Color.white;

	/// The field's text; null reads back as empty.
	public string value
	{
		get { return mValue; }
		set { mValue = value ?? ""; }
	}
}
