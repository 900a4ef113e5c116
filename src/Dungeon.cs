/*
 * Builds a grid dungeon at startup from a seeded Random. Each active wing gets a first room on row
 * 0, one step into a start room, then a random walk through free neighbouring cells with negative
 * row numbers. Step proposes cells through addCoordIfEmpty, which checks FindRoom and the shared
 * Extents box against the MaxWidth/MaxHeight caps, and GeneratePath links each new room to its
 * parent. Rooms are found only as children of this transform, so every occupancy check depends on
 * Initialize parenting them.
 */
using System.Collections.Generic;
using UnityEngine;

public class Dungeon : MonoBehaviour {
    public int Seed;
    public bool RandomizeSeed;
    public bool GenerateOnStart;
    public DungeonRoom BaseRoom;
    protected int MaxWidth;
    protected int MaxHeight;

    public Texture2D White;

	public float RoomWidth = 38.4f;
	public float RoomHeight = 19.2f;

	public Extents Extents = new Extents();

	private float scrollScale = 1f;

	private Vector2 scrollOffset = new Vector2(0, 0);

    /// <summary>
    /// The wings are DungeonWing components on the dungeon object (its children must all be rooms).
    /// Each active wing widens the bounds to at least its SetWidth/SetHeight plus its AddWidth/AddHeight,
    /// then gets a first room on row 0, column = its index, that its path grows north from.
    /// </summary>
    void Start() {
        if (!GenerateOnStart) {
            return;
        }
        if (RandomizeSeed) {
            Seed = Random.Range(0, int.MaxValue);
        }
        Random.InitState(Seed);
        DungeonWing[] wings = gameObject.GetComponentsInChildren<DungeonWing>();
        foreach (DungeonWing wing in wings) {
            if (wing.Active) {
                // The caps accumulate across wings. Two active wings with SetWidth 0 and AddWidth
                // 10 give max(0,0)+10 = 10, then max(10,0)+10 = 20.
                MaxWidth = System.Math.Max(MaxWidth, wing.SetWidth) + wing.AddWidth;
                MaxHeight = System.Math.Max(MaxHeight, wing.SetHeight) + wing.AddHeight;
            }
        }
        // Every wing takes its first step before any wing grows further: row 0 is closed to steps, so
        // an earlier wing's path could otherwise take a later wing's only way out of its first room.
        DungeonRoom[] starts = new DungeonRoom[wings.Length];
        for (int i = 0; i < wings.Length; i++) {
            if (wings[i].Active) {
                DungeonRoom firstRoom = Instantiate(BaseRoom);
                firstRoom.Initialize(this, 0, wings[i], i, 0);
                Extents.Update(i, 0);
                if (wings[i].PathLength > 0) {
                    // addCoordIfEmpty rejects any cell with y >= 0, so from row 0 only a North or
                    // Any direction can yield a start room. South, East or West leave starts[i]
                    // null, and that wing gets no path.
                    starts[i] = Step(firstRoom, wings[i].Direction, wings[i]);
                }
                if (starts[i] != null) {
                    starts[i].type = RoomType.Start;
                    Extents.Update(starts[i].X, starts[i].Y);
                    firstRoom.ConnectTo(starts[i], ExitType.Open);
                }
            }
        }
        for (int i = 0; i < wings.Length; i++) {
            if (starts[i] != null) {
                GeneratePath(starts[i], wings[i]);
            }
        }
    }

	/// <summary>
	/// Grid rows grow southward, so North is the offset (0,-1) and South is (0,1). Any draws one of
	/// the four offsets at random.
	/// </summary>
	public Vector2 DirectionToVector2(MapWaveDirection direction) {
        switch (direction) {
            case MapWaveDirection.Any:
                return new[] { -Vector2.right, Vector2.right, Vector2.up, -Vector2.up }[Random.Range(0, 4)];
            case MapWaveDirection.North:
                return -Vector2.up;
            case MapWaveDirection.South:
                return Vector2.up;
            case MapWaveDirection.East:
                return Vector2.right;
            case MapWaveDirection.West:
                return -Vector2.right;
        }
        return Vector2.zero;
	}

	public Vector3 WorldPosition(int x, int y)
	{
		// Rows are negated so the negative rows that generation fills sit above row 0. With the
		// default height, row -2 lands at world y 38.4.
		return new Vector3(x*RoomWidth, y*-RoomHeight, 0);
	}

    public Vector3 WorldPosition(Vector2 position) {
        return new Vector3(position.x*RoomWidth, position.y*-RoomHeight, 0);
	}

	public DungeonRoom FindRoom(int x, int y)
	{
		foreach (Transform child in this.transform)
		{
			DungeonRoom room = child.GetComponent<DungeonRoom>();
			if (room.X == x && room.Y == y)
			{
				return room;
			}

		}
		return null;
	}

	public DungeonRoom FindRoomWorld(float x, float y)
	{
		int gridX, gridY;
		// Inverts WorldPosition by rounding to the nearest cell, so any point within half a room
		// of a cell's centre maps to that cell. World (38.4, 19.2) gives cell (1, -1) with the
		// default sizes.
		gridX = Mathf.RoundToInt(x/RoomWidth);
		gridY = -Mathf.RoundToInt(y/RoomHeight);

		DungeonRoom room = this.FindRoom(gridX, gridY);
		if (room == null) {
			Debug.Log ("Found No room at (" + gridX + ", " + gridY + ")");
		}
		return room;
	}


	/// <summary>
	/// Adds the offset to list only when the target cell has y &lt; 0, is unoccupied, and stays
	/// inside the current box on any axis whose span has reached its cap. For example, with
	/// MaxWidth 10, West -3 and East 7, x = 7 and x = -4 are rejected while x = 6 passes.
	/// </summary>
	protected void addCoordIfEmpty(DungeonRoom room, int dx, int dy, List<Vector2> list) {
		int x = room.X + dx;
		int y = room.Y + dy;
		if (y >= 0
		    || (Extents.Width >= MaxWidth && (x < Extents.West || x >= Extents.East)) 
			|| (Extents.Height >= MaxHeight && (y < Extents.North || y >= Extents.South))) {
            return;
		}
	    if (FindRoom(x, y) == null) {
	        list.Add(new Vector2(dx, dy));
	    }
	}


    /// <summary>
    /// Returns null when no offset qualifies. Otherwise it spawns a room at a uniformly chosen
    /// offset, with Index one above currentRoom's. It neither updates Extents nor links rooms,
    /// which leaves both to the caller.
    /// </summary>
    public DungeonRoom Step(DungeonRoom currentRoom, MapWaveDirection direction, DungeonWing wing)
    {
        List<Vector2> candidates = new List<Vector2>();
        if (direction == MapWaveDirection.Any)
        {
            addCoordIfEmpty(currentRoom, -1, 0, candidates);
            addCoordIfEmpty(currentRoom, 1, 0, candidates);
            addCoordIfEmpty(currentRoom, 0, -1, candidates);
            addCoordIfEmpty(currentRoom, 0, 1, candidates);
        }
        else
        {
            Vector2 delta = DirectionToVector2(direction);
            addCoordIfEmpty(currentRoom, (int)delta.x, (int)delta.y, candidates);
        }

        if (candidates.Count == 0)
        {
            return null;
        }

        Vector2 steppedTo = new Vector2(currentRoom.X, currentRoom.Y) + candidates[Random.Range(0, candidates.Count)];

		DungeonRoom spawnedRoom = Instantiate(BaseRoom);
        spawnedRoom.Initialize(this, currentRoom.Index+1, wing, (int)steppedTo.x, (int)steppedTo.y);
        return spawnedRoom;
    }

    public DungeonRoom RandomRoomInWing(DungeonWing wing) {
        List<DungeonRoom> roomsInWing = new List<DungeonRoom>();
        foreach (Transform child in transform) {
            DungeonRoom room = child.GetComponent<DungeonRoom>();
            if (room.Wing == wing) {
                roomsInWing.Add(room);
            }
        }

        if (roomsInWing.Count == 0) {
            return null;
        }

        return roomsInWing[Random.Range(0, roomsInWing.Count)];
    }

    public void GeneratePath(DungeonRoom start, DungeonWing wing) {
        DungeonRoom currentRoom = start;
        Debug.Log(wing.Name + " starts at " + start.X + " : " + start.Y);
        // i counts rooms added, starting from start's Index. From Start that is 1, so PathLength
        // 80 adds up to 79 rooms after the start room. Successful steps also use up tries.
        int i = start.Index;
        int tries = 0;
        // tries caps the loop at 1000 so a wing boxed in by other rooms cannot loop forever.
        while (i < wing.PathLength && tries < 1000) {
            tries++;
            if (currentRoom == null) {
                currentRoom = RandomRoomInWing(wing);
                continue;
            }

            // Try to spawn a new room
            DungeonRoom candidate = Step(currentRoom, (i == 0) ? wing.Direction : MapWaveDirection.Any, wing);
            if (i == 0 && candidate != null)
                candidate.type = RoomType.Start;
            if (candidate == null) {
                // reset
                currentRoom = RandomRoomInWing(wing);
                continue;
            }
            Extents.Update(candidate.X, candidate.Y);
            currentRoom.ConnectTo(candidate, ExitType.Open);
            i++;
            currentRoom = candidate;
        }

    }
}
