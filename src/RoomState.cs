/// <summary>
/// State of a room, stored as an int in the room property "RS" when ServerOptions creates it.
/// </summary>
public enum RoomState
{
    Lobby
}
