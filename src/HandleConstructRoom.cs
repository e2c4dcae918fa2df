/*
 * A component with two parameterless public methods, MoveRoom and ClosePanel, neither of which
 * changes any state.
 */
using UnityEngine;

public class HandleConstructRoom : MonoBehaviour {
	
	public void MoveRoom(){
		
	}
	
	public void ClosePanel(){
		
	}
}
