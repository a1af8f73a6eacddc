/*
 * Scatters quantity copies of a prefab at random points inside boundingBox as children of this
 * object, each drifting at moveSpeed in a random direction and spinning either way. Each frame the
 * object follows the player in x and y while keeping its own z. Any child whose local position
 * leaves the box is shifted by the box's width or height to the opposite side, so the field wraps
 * around.
 */
using UnityEngine;

public class RandomBackground : MonoBehaviour
{
    public Transform objectToSpawn;
    public int quantity;
    public Rect boundingBox;
    public float moveSpeed = 2f;

    private Transform[] instances;
    private Player player;

    private void Start()
    {
        instances = new Transform[quantity];

        for (int i = 0; i < quantity; i++)
        {
            Vector3 pos = new Vector3(Random.Range(boundingBox.xMin, boundingBox.xMax), Random.Range(boundingBox.yMin, boundingBox.yMax), 0);
            float rot = Random.Range(0, Mathf.PI * 2);
            // The int overload of Random.Range excludes the upper bound, so turnSpeed is 40 to 89;
            // Random.Range(0, 2) gives 0 or 1, flipping the sign half the time.
            float turnSpeed = Random.Range(40, 90);
            if (Random.Range(0, 2) == 1)
            {
                turnSpeed *= -1;
            }
            // rot is in radians, so the velocity has length moveSpeed in a random heading; the
            // sprite's starting rotation below is picked separately in degrees.
            Vector2 velocity = new Vector2(Mathf.Cos(rot) * moveSpeed, Mathf.Sin(rot) * moveSpeed);
            Quaternion rotation = Quaternion.Euler(Vector3.forward * Random.Range(0, 360));
            Transform instance = Instantiate(objectToSpawn, pos, rotation);
            instance.GetComponent<Rigidbody2D>().velocity = velocity;
            instance.GetComponent<Rigidbody2D>().angularVelocity = turnSpeed;
            instance.parent = transform;
            instances[i] = instance;
        }
    }

    private void Update()
    {
        if (player == null)
        {
            // Until a Player exists the lookup is retried every frame and the object does not
            // move.
            player = FindObjectOfType<Player>();
        }
        else
        {
            transform.position = player.transform.position + Vector3.forward * transform.position.z;
        }

        foreach (Transform instance in instances)
        {
            // Local coordinates are compared because children move with the parent; the shift is a
            // full width in world space, e.g. with an unrotated, unscaled parent and a box from
            // -10 to 10, a child at x = -10.1 moves to 9.9.
            if (instance.localPosition.x < boundingBox.xMin)
            {
                instance.transform.Translate(Vector3.right * boundingBox.width, Space.World);
            }

            else if (instance.localPosition.x > boundingBox.xMax)
            {
                instance.transform.Translate(Vector3.left * boundingBox.width, Space.World);
            }

            if (instance.localPosition.y < boundingBox.yMin)
            {
                instance.transform.Translate(Vector3.up * boundingBox.height, Space.World);
            }

            else if (instance.localPosition.y > boundingBox.yMax)
            {
                instance.transform.Translate(Vector3.down * boundingBox.height, Space.World);
            }

        }
    }
}
