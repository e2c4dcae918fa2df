/*
 * Plain class whose Start and Update methods do nothing.
 */
using UnityEngine;

public class RoomBlinking {

    void Start()
    {

    }

    void Update()
    {
         
    }
}
