/*
 * Holds one grid cell of the dungeon: its coordinates, its wing, its depth Index along the wing's
 * path, and links to up to four neighbouring rooms and their exits. Dungeon calls Initialize once
 * after instantiating a room, then ConnectTo to join it to the room it grew from.
 */
using System.Collections.Generic;
using UnityEngine;

public class DungeonRoom : MonoBehaviour {
    public int Index;
    public Dungeon Dungeon;
    public bool Visited;
	public int X;
	public int Y;
	public DungeonWing Wing;
    public RoomType type = RoomType.Normal;


	public List<Entity> Entities = new List<Entity>();

    // Exits:
    public DungeonRoom RoomToNorth;
    public DungeonRoom RoomToSouth;
    public DungeonRoom RoomToEast;
    public DungeonRoom RoomToWest;
    public DungeonExit ExitToNorth;
    public DungeonExit ExitToSouth;
    public DungeonExit ExitToEast;
    public DungeonExit ExitToWest;

    // Content
    public DungeonRoomContent RoomContentsPrefab;
    public DungeonRoomContent Content;

    private float deactivateTimer = 0;

	public Vector3 WorldPosition
	{
		get
		{
            return new Vector3(X * Dungeon.RoomWidth, Y * (-Dungeon.RoomHeight), 0);
		}
	}

    public void Initialize(Dungeon dungeon, int index, DungeonWing wing, int x, int y) {
        Index = index;
        Wing = wing;
        Dungeon = dungeon;


        X = x;
        Y = y;
        
		// Position is set in world space before parenting, and assigning parent keeps the world
		// position. Parenting is what makes the room visible to Dungeon.FindRoom.
		transform.position = WorldPosition;
		transform.parent = dungeon.transform;

        if (Wing != null) {
            name = "W" + Wing.Wing.ToString() + "(" + X + ", " + Y + ")";
        }

    }

    /// <summary>
    /// Picks the side by comparing X before Y, with larger Y meaning south. For an orthogonal
    /// neighbour, a side that is already linked is left unchanged. All four exit fields must be
    /// assigned on the prefab, because their Initialize is called directly.
    /// </summary>
    public void ConnectTo(DungeonRoom other, ExitType exitType) {

        if (other.X > X && RoomToEast == null) {
            RoomToEast = other;
            other.RoomToWest = this;
            ExitToEast.Initialize(this, Direction.East, exitType);
            other.ExitToWest.Initialize(other, Direction.West, exitType);
            ExitToEast.ConnectTo(other.ExitToWest);
        } else if (other.X < X && RoomToWest == null) {
            RoomToWest = other;
            other.RoomToEast = this;
            ExitToWest.Initialize(this, Direction.West, exitType);
            other.ExitToEast.Initialize(other, Direction.East, exitType);
            ExitToWest.ConnectTo(other.ExitToEast);
        } else if (other.Y > Y && RoomToSouth == null) {
            RoomToSouth = other;
            other.RoomToNorth = this;
            ExitToSouth.Initialize(this, Direction.South, exitType);
            other.ExitToNorth.Initialize(other, Direction.North, exitType);
            ExitToSouth.ConnectTo(other.ExitToNorth);
        } else if (other.Y < Y && RoomToNorth == null) {
            RoomToNorth = other;
            other.RoomToSouth = this;
            ExitToNorth.Initialize(this, Direction.North, exitType);
            other.ExitToSouth.Initialize(other, Direction.South, exitType);
            ExitToNorth.ConnectTo(other.ExitToSouth);
        }
    }
}
