/*
 * Invokes onTriggerEvent each time a collider tagged Player enters this 2D trigger.
 */
using UnityEngine;
using UnityEngine.Events;

public class TriggerEvent : MonoBehaviour
{
    public UnityEvent onTriggerEvent;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            onTriggerEvent.Invoke();
        }
    }
}
