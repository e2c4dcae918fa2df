/*
 * Stores references to a HUD object and a game-over object, which other code assigns and reads
 * through the two public properties.
 */
using UnityEngine;

public class GameHUD : MonoBehaviour {

    //Game Over
    private GameObject m_ptrGameObject = null;
    private GameObject m_ptrGameOverGameObject = null;

    void Start() {

    }

    void Update() {

    }

    /// <summary>
    /// Reads and writes m_ptrGameObject directly, so it stays null until something assigns it.
    /// </summary>
    public GameObject ptrHudGameObject {
        get { return m_ptrGameObject; }
        set { m_ptrGameObject = value; }
    }

    public GameObject ptrGameOverGameObject {
        get { return m_ptrGameOverGameObject; }
        set { m_ptrGameOverGameObject = value; }
    }

    public void Init() {


    }

    public void Destroy() {

    }

}
