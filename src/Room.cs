/*
 * Holds a room's settings; Init switches the main camera to perspective when the perspective flag
 * is set and does not switch it back.
 */
using UnityEngine;

public class Room : MonoBehaviour
{
    public RoomName roomName;
    public bool dreamSpace;
    public bool perspective;

    [HideInInspector] public Door[] doors;

    public void Init()
    {
        if (perspective)
        {
            Camera.main.orthographic = false;
        }
    }
}
