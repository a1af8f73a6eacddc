/*
 * Fills a 30 by 50 block of the tilemap, from cell (0,0) to (29,49), with tiles picked at random
 * from tileOptions on start.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class FaceGrid : MonoBehaviour
{
    public Tile[] tileOptions;

    const int width = 30;
    const int height = 50;

    private void Start()
    {
        var tilemap = GetComponent<Tilemap>();
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                var loc = new Vector3Int(x, y, 0);
                // The integer Random.Range excludes its upper bound, so every index it gives is
                // valid.
                var tileOption = tileOptions[Random.Range(0, tileOptions.Length)];
                tilemap.SetTile(loc, tileOption);
            }
        }
    }
}
