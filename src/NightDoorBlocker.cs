using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

/// <summary>
/// Shows its message while the player is inside the trigger and hides it on exit. House turns this
/// blocker on at night.
/// </summary>
public class NightDoorBlocker : MonoBehaviour
{
    public GameObject message;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Player")
        {
            message.gameObject.SetActive(true);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            message.gameObject.SetActive(false);
        }
    }
}
