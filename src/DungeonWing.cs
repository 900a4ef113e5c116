/*
 * Per-wing settings that Dungeon reads. Active decides whether the wing is built, the width and
 * height fields raise the dungeon's caps, PathLength bounds its path, Direction sets the first
 * step, and Wing numbers its room names.
 */
using System.Collections.Generic;
using UnityEngine;

public class DungeonWing : MonoBehaviour {
    public bool Active;
    public string Name = "Unnamed Wing";
    public int Wing;
    public int SetWidth;
    public int SetHeight;
    public int AddWidth = 10;
    public int AddHeight = 10;

    public int PathLength = 80;

    public List<Enemy> Enemies = new List<Enemy>();


    // Generation properties
    public MapWaveDirection Direction;

    public Transform Rooms;

    // Sets the content pieces that the wing spawns
    public DungeonExitContent ExitClosed;
    public DungeonExitContent ExitOpen;
    public DungeonExitContent ExitLocked;
    public DungeonExitContent ExitHidden;
    public DungeonExitContent ExitShop;

    public int ShopCount = 5;
    public float HiddenRoomProbability = 0.1f;
    public float LockedDoorProbability = 0.1f;

}
