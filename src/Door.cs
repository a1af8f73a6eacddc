/*
 * Doors send the player to adjacentRoom, either on contact when no action is required or on Jump
 * while in range, and only when openFromThisSide is set. They also serve as spawn points:
 * GameManager places the arriving player at the door that leads back to the previous room.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public enum RoomName
{
    /// <summary>
    /// GameManager casts these values to scene build indices, so the order of the names decides
    /// which scene each one loads.
    /// </summary>
    Room1, Room2, Room3, Finale, Nexus, Start, Bridge, House
}

public class Door : MonoBehaviour
{
    public bool openFromThisSide = true;
    public bool visible = true;
    public RoomName adjacentRoom;
    public bool requiresAction = true;
    public bool defaultDoor = false;

    bool playerInRange = false;

    private void Awake()
    {
        // Only the renderer is turned off; the trigger still works.
        if(!visible)
        {
            GetComponent<SpriteRenderer>().enabled = false;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Player")
        {
            // Contact doors fire on entry, and playerInRange is still set, so Jump inside them
            // changes room as well.
            if(!requiresAction && openFromThisSide)
            {
                GameManager.instance.ChangeRoom(adjacentRoom);
            }
            playerInRange = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            playerInRange = false;
        }
    }

    private void Update()
    {
        if(playerInRange && openFromThisSide && Input.GetButtonDown("Jump"))
        {
            GameManager.instance.ChangeRoom(adjacentRoom);
        }
    }
}
