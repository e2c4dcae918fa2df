/*
 * Controls a door made of two child animators, "L Door" and "R Door". PlayDoorAnim fires both open
 * triggers and plays a door sound, with repeat calls ignored for 2.5 seconds. The door can also
 * build a side-wall sprite from a bundle prefab, parented under the door, whose frame is set
 * either from a tile code or from a frame index.
 */
using UnityEngine;

public class DoorAnim : MonoBehaviour
{
        

	Animator leftDoorAnim;
       

	Animator rightDoorAnim;
      

	GameObject m_ptrDoorSideWall;
	/// <summary>
	/// True for 2.5 seconds after each PlayDoorAnim call, during which further calls return at
	/// once.
	/// </summary>
	bool m_bIsAnimPlayedRecently;

	// Use this for initialization
	void Start ()
	{
		leftDoorAnim = transform.FindChild ("L Door").GetComponent<Animator> ();
		rightDoorAnim = transform.FindChild ("R Door").GetComponent<Animator> ();
	}
		
	public void PlayDoorAnim ()
	{
		if (m_bIsAnimPlayedRecently) {
			return;
		}
		
		// The sound plays only when the camera's orthographic size is at most 700, the UI is in
		// one of four gameplay or room menus, and no popup is open. The animation itself is
		// triggered either way.
		if ((Camera.main.orthographicSize) <= 700) {
			if ((UIController.EUIState.MainGameUI == UIController.GetSharedInstance ().GetCurrentUIState ())
				|| (UIController.GetSharedInstance ().GetCurrentUIState () == UIController.EUIState.RoomMoveMenu)
				|| (UIController.GetSharedInstance ().GetCurrentUIState () == UIController.EUIState.ConstructRoomMenu)
			    || (UIController.GetSharedInstance ().GetCurrentUIState () == UIController.EUIState.StaticRoomsMenu)) {
				if (!PopUp.g_PopupExists) {
					SoundManager.SharedInstance.playSound (SoundManager.ALLSOUNDS.ID_Door_Open, 1.0f, false, 1, -1);
				}
			}
		}
		
		
		
		m_bIsAnimPlayedRecently = true;
		// The Invoke call clears the debounce flag after 2.5 seconds. It is scheduled before the
		// triggers fire.
		Invoke ("DisablePlayedAnimationPlayedRecently", 2.5f);
		// The animators are fetched again if still null, for example when this is called before
		// Start has run.
		if (leftDoorAnim == null) {
			leftDoorAnim = transform.FindChild ("L Door").GetComponent <Animator> ();
		}
		if (rightDoorAnim == null) {
			rightDoorAnim = transform.FindChild ("R Door").GetComponent <Animator> ();
		}
		
		leftDoorAnim.SetTrigger ("Open");
		rightDoorAnim.SetTrigger ("Open");
	}
	
	public void RightAnimCompleted ()
	{
		leftDoorAnim.SetBool ("PlayAnim", false);
	}
	
	public void LeftAnimCompleted ()
	{
		rightDoorAnim.SetBool ("PlayAnim", false);
	}
	
	private void DisablePlayedAnimationPlayedRecently ()
	{
		m_bIsAnimPlayedRecently = false;
	}

	public void GenerateAndSetSideWallDoorTexture (string code)
	{
		// Each call instantiates a new side wall and points m_ptrDoorSideWall at it before setting
		// its frame.
		GenerateDoorSideWall ();
		SetDoorSideWallTextureFromCode (code);
	}

	public void GenerateAndSetSideWallDoorTexture (int index)
	{
		GenerateDoorSideWall ();
		SetDoorSideWallTextureFromIndex (index);
	}

	public void SetDoorSideWallTextureFromCode (string tileCode)
	{
		// The frame is selected by name, as the tile code followed by "_door".
		string frameName = tileCode + "_door";
		m_ptrDoorSideWall.transform.GetComponent <OTSprite> ().frameName = frameName;
	}
	
	void SetDoorSideWallTextureFromIndex (int index)
	{
		m_ptrDoorSideWall.transform.GetComponent <OTSprite> ().frameIndex = index;
	}
	
	void GenerateDoorSideWall ()
	{
		m_ptrDoorSideWall = Utility.instantiateGameObjectFormBundle (null, "GamePlay/Prefabs/SideDoor");
		m_ptrDoorSideWall.transform.parent = transform;
		// Fixed local offset and scale under the door. Depth -2 and TileLayer place the wall in
		// the tile rendering layer.
		m_ptrDoorSideWall.transform.localPosition = new Vector3 (-0.04037777f, -0.05045945f, 0.0f); 
		m_ptrDoorSideWall.transform.localScale = new Vector3 (0.04561999f, 0.509944f, 1);
		m_ptrDoorSideWall.GetComponent<OTSprite> ().depth = -2;
		
		m_ptrDoorSideWall.layer = LayerMask.NameToLayer ("TileLayer");
	}
}
