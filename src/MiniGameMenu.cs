using UnityEngine;

public class MiniGameMenu : MonoBehaviour {

	private GameObject	m_ptrGameObject			=	null;
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{

	}

	public void Init()
	{
		
	}
	
	/// <summary>
	/// Holds whatever object was last assigned; it stays null until set.
	/// </summary>
	public GameObject ptrMiniGameGameObject
	{
		get
		{
			return m_ptrGameObject;
		}
		set
		{
			m_ptrGameObject = value;
		}
	}

	
}
