/*
 * Shows a blinking copy of a label's text in place of the label, through one lazily created shared
 * instance. A caller first registers a parent transform with setParentObject. Each play method
 * then deletes earlier "Text Blink(Clone)" children of that parent and instantiates the Text Blink
 * prefab under it. It copies the label's placement and text onto the prefab's Text child and
 * empties the original label. removeTextBlinkObject deletes only the latest copy, while
 * DestroyBlinkingAnimations sweeps every parent that has been registered.
 */
using UnityEngine;
using System.Collections;

public class TextBlink
{

	private Transform g_parentObject;
	ArrayList parentsArrayList;

	public TextBlink()
	{
		parentsArrayList = new ArrayList();
	}

	/// <summary>
	/// Created on the first getSharedInstance call and never reset here, so registered parents
	/// build up over the life of the process.
	/// </summary>
	private static TextBlink m_instance = null;

	public static TextBlink getSharedInstance()
	{
		if (m_instance == null)
		{
			m_instance = new TextBlink();
		}
		return m_instance;
	}
	
	/// <summary>
	/// Every call appends, even for a transform already registered, so a parent can appear in the
	/// list more than once; the last one set becomes the target of the next play call.
	/// </summary>
	public void setParentObject(Transform parentObject)
	 {
		g_parentObject = parentObject;
		parentsArrayList.Add(g_parentObject);
	}

	/// <summary>
	/// g_parentObject must already be set. The name matched is the one Unity gives an instantiated
	/// copy of the prefab, and Destroy takes effect at frame end, so matched children still exist
	/// for the rest of this call.
	/// </summary>
	public void removeParentObject()
	{
		foreach (Transform child in g_parentObject)
		 {
			if(child.name == "Text Blink(Clone)")
			{
				GameObject.Destroy(child.gameObject);
			}
		}
	}

	public Transform getParentObject() { return g_parentObject; }

	GameObject g_TextBlinkGameObject;

	public void playBlinkAnimationForRoomStore (string costString , UILabel numericLabel)
	{
		removeParentObject();

		g_TextBlinkGameObject = Utility.instantiateGameObjectFormBundle(null , "UI/Prefabs/Text Blink").gameObject;
		g_TextBlinkGameObject.transform.parent = getParentObject();

		Vector3 pos = numericLabel.transform.position;
		Vector3 scale = numericLabel.transform.localScale;

		// The root is offset by the label's negated world position, and the Text child is then set
		// to that position locally. For example, a label at world (2, 1, 0) puts the root at local
		// (-2, -1, 0) and the text at local (2, 1, 0) inside it.
		g_TextBlinkGameObject.transform.localPosition = new Vector3(pos.x * -1, pos.y * -1, 0);
		g_TextBlinkGameObject.transform.localScale = new Vector3(0.7f, 0.7f, 1);
		
		UILabel labelObject = g_TextBlinkGameObject.transform.FindChild("Text").GetComponent<UILabel>();
		labelObject.transform.localPosition = pos;
		labelObject.transform.localScale = scale;

		labelObject.text = costString;
		
		numericLabel.text = string.Empty;
	}

	/// <summary>
	/// Unlike the room store variant, this one copies the label's local position, scale and font
	/// size, and keeps the root at the parent's origin with unit scale.
	/// </summary>
	public void playBlinkAnimation (string costString , UILabel numericLabel)
	{
		removeParentObject();
		
		g_TextBlinkGameObject = Utility.instantiateGameObjectFormBundle(null , "UI/Prefabs/Text Blink").gameObject;
		g_TextBlinkGameObject.transform.parent = getParentObject();
		
		g_TextBlinkGameObject.transform.localPosition = new Vector3(0, 0, 0);
		g_TextBlinkGameObject.transform.localScale = new Vector3(1, 1, 1);

		UILabel labelObject = g_TextBlinkGameObject.transform.FindChild("Text").GetComponent<UILabel>();
		labelObject.transform.localPosition = numericLabel.transform.localPosition;
		labelObject.transform.localScale = numericLabel.transform.localScale;
		labelObject.fontSize = numericLabel.fontSize;

		labelObject.text = costString;
		
		numericLabel.text = string.Empty;
	}
	/// <summary>
	/// Same steps as playBlinkAnimation, except that the font size comes from the argument instead
	/// of the label.
	/// </summary>
	public void playBlinkAnimationWithFontSize (int _fontSize, string costString , UILabel numericLabel)
	{
		removeParentObject();
		
		g_TextBlinkGameObject = Utility.instantiateGameObjectFormBundle(null , "UI/Prefabs/Text Blink").gameObject;
		g_TextBlinkGameObject.transform.parent = getParentObject();
		
		g_TextBlinkGameObject.transform.localPosition = new Vector3(0, 0, 0);
		g_TextBlinkGameObject.transform.localScale = new Vector3(1, 1, 1);
		
		UILabel labelObject = g_TextBlinkGameObject.transform.FindChild("Text").GetComponent<UILabel>();
		labelObject.fontSize = _fontSize;
		labelObject.transform.localPosition = numericLabel.transform.localPosition;
		labelObject.transform.localScale = numericLabel.transform.localScale;

		labelObject.text = costString;
		
		numericLabel.text = string.Empty;
	}
	
	public void stopBlinkAnimation()
	{
		removeTextBlinkObject();
	}

	/// <summary>
	/// Only the object from the latest play call is tracked; copies made earlier under other
	/// parents are reached only by DestroyBlinkingAnimations.
	/// </summary>
	public void removeTextBlinkObject()
	{
		if(g_TextBlinkGameObject != null)
		{
			GameObject.Destroy(g_TextBlinkGameObject);
			g_TextBlinkGameObject = null;
		}
	}

	/// <summary>
	/// A parent leaves the list only when a clone is found under it. i is stepped back so the entry
	/// shifted into that slot is checked next. Entries whose transform was destroyed compare equal
	/// to null and are kept in the list.
	/// </summary>
	public void DestroyBlinkingAnimations(GameObject parent)
	{
		for(int i =0; i<parentsArrayList.Count; i++)
		{
			Transform	_pTransformTextBlink = parentsArrayList[i] as Transform;
			if(_pTransformTextBlink!=null && _pTransformTextBlink.FindChild("Text Blink(Clone)")!=null )
			{
				GameObject.Destroy(_pTransformTextBlink.FindChild("Text Blink(Clone)").gameObject);
				parentsArrayList.RemoveAt(i);
				i--;
			}
		}
	}

	public void onDestroy()
	{
	}
	
}
