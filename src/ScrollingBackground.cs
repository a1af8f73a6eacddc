/*
 * Keeps the sprite on the player, one unit further along z, and scrolls its material's texture
 * with the player's position.
 */
using UnityEngine;

public class ScrollingBackground : MonoBehaviour
{
    public float moveScale = 0.5f;
    public Vector2 offset = Vector2.zero;
    public static Vector3 teleportingOffset;

    Material mat;
    Player player;

    private void Start()
    {
        mat = GetComponent<SpriteRenderer>().material;
    }

    private void Update()
    {
        if (player == null)
        {
            player = FindObjectOfType<Player>();
            return;
        }
        else
        {
            transform.position = player.transform.position + Vector3.forward;
            // Teleporter subtracts each jump from teleportingOffset, cancelling it here so the
            // texture does not snap; with moveScale 0.5 each world unit scrolls 1/64 of the
            // texture.
            offset = (player.transform.position + teleportingOffset) * (moveScale / 32);
            mat.mainTextureOffset = offset;
        }
    }
}
