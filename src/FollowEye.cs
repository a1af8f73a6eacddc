using UnityEngine;

public class FollowEye : MonoBehaviour
{
    public float maxTurnSpeed = 90f; // maximum turn speed in degrees per second

    Player player;

    void Update()
    {
        if(player == null)
            player = FindObjectOfType<Player>();

        if (player != null)
        {
            Vector3 directionToTarget = (player.transform.position - transform.position);

            // Rotating 90 degrees makes the sprite's right side, not its top, face the player.
            Vector3 directionToTargetTouchedUp = Quaternion.Euler(0, 0, 90) * directionToTarget;

            // Compute the target rotation
            Quaternion targetRotation = Quaternion.LookRotation(Vector3.forward, directionToTargetTouchedUp);

            // Rotate towards the target rotation, limiting the maximum turn speed
            transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation, maxTurnSpeed * Time.deltaTime);

        }
    }
}
