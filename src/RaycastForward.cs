/*
 * Each frame casts a 3D ray forward from one unit behind this object and moves the parent so this
 * child sits on the hit point.
 */
using UnityEngine;

public class RaycastForward : MonoBehaviour
{
    private void Update()
    {
        if(Physics.Raycast(new Ray(transform.position + Vector3.back, Vector3.forward), out RaycastHit hit, 10f))
        {
            transform.parent.position = hit.point - transform.localPosition;
        }
    }
}
