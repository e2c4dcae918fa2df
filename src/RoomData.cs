/*
 * Unity component carrying a roomName string; its Start and Update are empty.
 */
using UnityEngine;

public class RoomData : MonoBehaviour 
{
    public string roomName;

    private void Start()
    {
    }

    private void Update()
    {
    }
}
