/*
 * Rotates about z at spinSpeed degrees per second, one full turn per second by default.
 */
using UnityEngine;

public class Spin : MonoBehaviour
{
    public float spinSpeed = 360;

    private void Update()
    {
        transform.Rotate(Vector3.forward * spinSpeed * Time.deltaTime);
    }
}
