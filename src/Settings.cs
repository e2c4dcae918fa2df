using UnityEngine; 



/// <summary>
/// Holds a GameObject reference through ptrGameObject; Start, Update and Init do nothing, so
/// setting it has no other effect.
/// </summary>
public class Settings : MonoBehaviour 
{
	GameObject m_ptrGameObject = null;
	
	// GameObject ptrGameObject
	public GameObject ptrGameObject
	{
		set {m_ptrGameObject = value;}
		get {return m_ptrGameObject;}
	}
 
	// Called before first frame update
	void Start() 
	{
		
		
	}

	// Called once per frame update
	void Update() 
	{

		
	}

 
	public void Init ()
	{
	
	}
}
