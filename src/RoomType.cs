/// <summary>
/// Role of a dungeon room: Normal by default, Start for the room the player begins in.
/// </summary>
public enum RoomType
{
    Normal,
    Start
}
