// A plain stand-in for the engine's tilemaps: a map from cells to tiles.
using System.Collections.Generic;

namespace UnityEngine.Tilemaps
{
    public class TileBase : ScriptableObject { }

    public class Tile : TileBase { }

    public class Tilemap : Behaviour
    {
        internal Dictionary<Vector3Int, TileBase> tiles = new Dictionary<Vector3Int, TileBase>();
        public void SetTile(Vector3Int position, TileBase tile) => tiles[position] = tile;
        public TileBase GetTile(Vector3Int position) => tiles.GetValueOrDefault(position);
    }
}
