/*
 * Moves the object right at speed units per second and snaps it back to its start once it is more
 * than totalDistance away, looping forever.
 */
using UnityEngine;

public class Car : MonoBehaviour
{
    public float speed = 5;
    public float totalDistance = 30;

    Vector3 startPos;

    private void Start()
    {
        startPos = transform.position;
    }

    private void Update()
    {
        transform.Translate(Vector3.right * speed * Time.deltaTime);
        // With speed 5 and totalDistance 30, the reset happens just after six seconds.
        if(Vector3.Distance(transform.position, startPos) > totalDistance)
        {
            transform.position = startPos;
        }
    }
}
