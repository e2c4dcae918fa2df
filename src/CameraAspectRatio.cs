/*
 * Sets the attached camera's aspect ratio to the default screen width over height on start.
 */
using UnityEngine;

public class CameraAspectRatio : MonoBehaviour {
    void Start() {
        Camera camera = GetComponent<Camera> ();
        camera.aspect = Const.DEFAULT_SCREEN_WIDTH / Const.DEFAULT_SCREEN_HEIGHT;
    }
}
