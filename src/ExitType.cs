/// <summary>
/// Kind of passage between two connected dungeon rooms.
/// </summary>
public enum ExitType
{
    Open
}
