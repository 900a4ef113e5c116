/*
 * Records one side of a doorway. Initialize fills in the owning room, side and exit type, and
 * ConnectTo points this exit and the other at each other's room and exit, so one call links both
 * sides.
 */
using UnityEngine;

public class DungeonExit : MonoBehaviour {
    public DungeonRoom Room;
    public DungeonRoom ConnectedToRoom;
    public DungeonExit ConnectedToExit;
    public Direction ExitDirection;
    public ExitType ExitType;
    public bool Open;

    // Content
    public DungeonExitContent Content;

    public void Initialize(DungeonRoom room, Direction exitDirection, ExitType exitType) {
        Room = room;
        ExitDirection = exitDirection;
        ExitType = exitType;
    }

    public void ConnectTo(DungeonExit other) {
        ConnectedToRoom = other.Room;
        ConnectedToExit = other;
        other.ConnectedToRoom = Room;
        other.ConnectedToExit = this;
    }

}
