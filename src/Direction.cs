/// <summary>
/// Side of a dungeon room an exit lies on.
/// </summary>
public enum Direction
{
    North,
    South,
    East,
    West
}
