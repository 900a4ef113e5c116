using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DungeonTests
{
    // A scene's dungeon: the Dungeon with one active wing on its object, and a room template
    // carrying its four exits.
    private static Dungeon BuildDungeon(int seed, int pathLength)
    {
        // The exits are made child objects of the template room, and each DungeonRoom field holds
        // the exit's DungeonExit component, not its GameObject.
        GameObject roomGO = new GameObject("BaseRoom");
        DungeonRoom baseRoom = roomGO.AddComponent<DungeonRoom>();
        baseRoom.ExitToNorth = AddExit(roomGO, "ExitToNorth");
        baseRoom.ExitToSouth = AddExit(roomGO, "ExitToSouth");
        baseRoom.ExitToEast = AddExit(roomGO, "ExitToEast");
        baseRoom.ExitToWest = AddExit(roomGO, "ExitToWest");

        GameObject dungeonGO = new GameObject("Dungeon");
        Dungeon dungeon = dungeonGO.AddComponent<Dungeon>();
        dungeon.GenerateOnStart = true;
        dungeon.Seed = seed;
        dungeon.BaseRoom = baseRoom;
        // The wing shares the Dungeon's object; the second test adds further wings to that same
        // object.
        DungeonWing wing = dungeonGO.AddComponent<DungeonWing>();
        wing.Active = true;
        wing.PathLength = pathLength;
        return dungeon;
    }

    private static DungeonExit AddExit(GameObject room, string name)
    {
        GameObject exitGO = new GameObject(name);
        exitGO.transform.SetParent(room.transform);
        return exitGO.AddComponent<DungeonExit>();
    }

    private static List<DungeonRoom> Rooms(Dungeon dungeon)
    {
        List<DungeonRoom> rooms = new List<DungeonRoom>();
        // Only direct children are listed, in transform order, and the repeatability check
        // compares that order.
        foreach (Transform child in dungeon.transform)
        {
            rooms.Add(child.GetComponent<DungeonRoom>());
        }
        return rooms;
    }

    // The rooms that the room's exits lead to, each exit linked both ways to a neighbouring room.
    private static List<DungeonRoom> LinkedRooms(DungeonRoom room)
    {
        List<DungeonRoom> linked = new List<DungeonRoom>();
        foreach (DungeonExit exit in new[] { room.ExitToNorth, room.ExitToSouth, room.ExitToEast, room.ExitToWest })
        {
            // An exit whose ConnectedToExit is null is open and is skipped.
            if (exit.ConnectedToExit != null)
            {
                DungeonRoom other = exit.ConnectedToRoom;
                // A both-way link: the partner exit must point back at this exit, and the
                // partner's room must be the room this exit reports.
                Assert.Same(exit, exit.ConnectedToExit.ConnectedToExit);
                Assert.Same(other, exit.ConnectedToExit.Room);
                // Neighbours are one grid step apart. For example, (2,3) and (2,4) give 0 + 1 = 1,
                // while a diagonal (1 + 1 = 2) or the same cell (0) fails.
                Assert.Equal(1, System.Math.Abs(other.X - room.X) + System.Math.Abs(other.Y - room.Y));
                linked.Add(other);
            }
        }
        return linked;
    }

    [Fact]
    public void GenerateOnStartGrowsTheWingIntoLinkedRoomsRepeatablyBySeed()
    {
        Engine.Reset();
        Dungeon dungeon = BuildDungeon(7, 6);
        Engine.Frame();

        List<DungeonRoom> rooms = Rooms(dungeon);
        // PathLength 6 yields 7 rooms here, one more than the path length. A wing with PathLength
        // 0 likewise gets one room in the next test.
        Assert.Equal(7, rooms.Count);
        List<string> layout = new List<string>();
        foreach (DungeonRoom room in rooms)
        {
            layout.Add(room.X + "," + room.Y);
            Assert.NotEmpty(LinkedRooms(room));
        }
        // Every room has its own cell: duplicate coordinates would shrink the set below the room
        // count.
        Assert.Equal(rooms.Count, new HashSet<string>(layout).Count);

        // After the reset, the same seed and path length must give the same coordinates in the
        // same order.
        Engine.Reset();
        Dungeon again = BuildDungeon(7, 6);
        Engine.Frame();
        List<string> layoutAgain = new List<string>();
        foreach (DungeonRoom room in Rooms(again))
        {
            layoutAgain.Add(room.X + "," + room.Y);
        }
        Assert.Equal(layout, layoutAgain);
    }

    [Fact]
    public void EachOfTwoWingsGrowsFromItsOwnFirstRoom()
    {
        // Seeds with which the first wing's path took the second wing's only way out of row 0.
        foreach (int seed in new[] { 1, 2, 6, 9, 12 })
        {
            Engine.Reset();
            Dungeon dungeon = BuildDungeon(seed, 8);
            DungeonWing first = dungeon.GetComponent<DungeonWing>();
            // Only the first wing's direction is set; the other wings keep their default.
            first.Direction = MapWaveDirection.North;
            DungeonWing second = dungeon.gameObject.AddComponent<DungeonWing>();
            second.Active = true;
            second.PathLength = 5;
            DungeonWing third = dungeon.gameObject.AddComponent<DungeonWing>();
            third.Active = true;
            // A wing with path length 0 must still get exactly one room of its own.
            third.PathLength = 0;
            Engine.Frame();

            Assert.Single(Rooms(dungeon).FindAll(room => room.Wing == third));

            foreach (DungeonWing wing in new[] { first, second })
            {
                List<DungeonRoom> rooms = Rooms(dungeon).FindAll(room => room.Wing == wing);
                Assert.True(rooms.Count > 1, wing.name + " stayed one room with seed " + seed);
                // Each multi-room wing has exactly one Start room.
                Assert.Single(rooms.FindAll(room => room.type == RoomType.Start));
                foreach (DungeonRoom room in rooms)
                {
                    // Every room has a linked neighbour from its own wing, so no room of the wing
                    // is reached only through another wing's rooms.
                    Assert.Contains(LinkedRooms(room), other => other.Wing == wing);
                }
            }
        }
    }
}
