using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shared part of the map generators whose walls are MapBorder tiles placed under the generator's
/// object, each knowing its grid position (indexX, indexY; y grows northward). Lets a wall tile be
/// blown open.
/// </summary>
public abstract class MapGenerator : MonoBehaviour
{
    private readonly HashSet<MapBorder> explodedTiles = new HashSet<MapBorder>();

    /// <summary>
    /// Turns the wall tile at (x, y) into open ground: its colliders (and its children's) are
    /// switched off, so it no longer blocks or reacts to shots, and it cannot be destroyed again. It shows
    /// spriteExplodedBorder while the tile north of it is still a wall (the wall's edge), otherwise
    /// spriteExploded; an exploded tile south of it loses its border. No tile there: nothing
    /// happens.
    /// </summary>
    public void ExplodeTile(int x, int y, Sprite spriteExploded, Sprite spriteExplodedBorder)
    {
        MapBorder tile = FindTile(x, y);
        if (tile == null)
        {
            return;
        }

        explodedTiles.Add(tile);
        tile.canBeDestroyed = false;
        foreach (Collider2D tileCollider in tile.gameObject.GetComponentsInChildren<Collider2D>())
        {
            tileCollider.enabled = false;
        }

        MapBorder north = FindTile(x, y + 1);
        bool wallNorth = north != null && !explodedTiles.Contains(north);
        tile.GetComponent<SpriteRenderer>().sprite = wallNorth ? spriteExplodedBorder : spriteExploded;

        MapBorder south = FindTile(x, y - 1);
        if (south != null && explodedTiles.Contains(south))
        {
            south.GetComponent<SpriteRenderer>().sprite = spriteExploded;
        }
    }

    private MapBorder FindTile(int x, int y)
    {
        foreach (MapBorder tile in gameObject.GetComponentsInChildren<MapBorder>())
        {
            if (tile.indexX == x && tile.indexY == y)
            {
                return tile;
            }
        }
        return null;
    }
}
