/*
 * When the player enters, moves the player by the vector from this trigger to dest. The same
 * vector is subtracted from ScrollingBackground's shared offset, so the background texture does
 * not jump. With startInOtherTeleporter the destination is marked as touched, so arriving inside
 * it does not send the player back. Leaving a teleporter clears its own mark.
 */
using UnityEngine;

public class Teleporter : MonoBehaviour
{
    public Transform dest;
    public bool startInOtherTeleporter;
    [HideInInspector] public bool playerTouching;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            if (!playerTouching || !startInOtherTeleporter)
            {
                Vector3 offset = dest.transform.position - transform.position;
                ScrollingBackground.teleportingOffset -= offset;
                collision.transform.position += offset;
                if (startInOtherTeleporter)
                {
                    dest.GetComponent<Teleporter>().playerTouching = true;
                }
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            playerTouching = false;
        }
    }
}
