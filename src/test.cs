using UnityEngine;

public class test : MonoBehaviour
{   
	public test()
	{

	}
	// Use this for initialization
	void Start ()
	{

	}

	
	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// Buttons use fixed pixel rectangles and do not scale with the screen.
	/// </summary>
	void OnGUI(){
		if(GUI.Button(new Rect(100, 100, 40, 50), "Serialize")){

		}

		if(GUI.Button(new Rect(100, 200, 40, 50), "Deserialze")){

		}
	}

}
