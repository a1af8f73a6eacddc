/*
 * Moves this object round a closed loop of waypoints at speed while spinning it. After the first
 * frame ends it jumps to the waypoint nearest the player and heads for the next one, wrapping at
 * the end of the array.
 */
using System.Collections;
using UnityEngine;

public class ShortcutMask : MonoBehaviour
{
    public float speed = 1f;
    public float rotateSpeed = 45;
    public Transform[] waypoints;

    int waypointNum;

    void Start()
    {
        StartCoroutine(Initialize());
    }


    private IEnumerator Initialize()
    {
        // Update already moves toward waypoint 0 before this resumes, since waypointNum starts at
        // 0.
        yield return new WaitForEndOfFrame();
        transform.position = waypoints[0].position;

        Transform player = FindObjectOfType<Player>().transform;
        float smallestDist = float.PositiveInfinity;
        for (int i = 0; i < waypoints.Length; i++)
        {
            float dist = Vector2.Distance(waypoints[i].position, player.position);
            if (dist < smallestDist)
            {
                waypointNum = i;
                smallestDist = dist;
            }
        }

        transform.position = waypoints[waypointNum].position;
        // E.g. with 4 waypoints and waypoint 3 nearest, the next target becomes 0.
        waypointNum = (waypointNum + 1) % waypoints.Length;
    }

    void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, waypoints[waypointNum].position, speed * Time.deltaTime);
        // Exact equality works because MoveTowards returns the target itself once it is within one
        // step.
        if(transform.position == waypoints[waypointNum].position)
        {
            waypointNum = (waypointNum + 1) % waypoints.Length;
        }

        transform.Rotate(Vector3.forward * rotateSpeed * Time.deltaTime);
    }
}
