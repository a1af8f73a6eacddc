using UnityEngine;

/// <summary>
/// A hub room that opens more doors as days pass: from day 1 the candy and office doors, from day 2
/// the bridge door, and from day 3 the eye door.
/// </summary>
public class Nexus : MonoBehaviour
{
    public GameObject spaceDoor;
    public GameObject bridgeDoor;
    public GameObject officeDoor;
    public GameObject candyDoor;
    public GameObject eyeDoor;

    private void Start()
    {
        var day = GameManager.instance.progress.day;
        // Doors only appear, never disappear; on day 2 the candy, office and bridge doors show.
        if(day > 0)
        {
            candyDoor.SetActive(true);
            officeDoor.SetActive(true);
        }
        if(day > 1)
        {
            bridgeDoor.SetActive(true);
        }
        if (day > 2)
        {
            eyeDoor.SetActive(true);
        }
    }
}
