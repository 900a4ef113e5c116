/// <summary>
/// State of the battle in a room, stored as an int in the room property "BS" when ServerOptions
/// creates it.
/// </summary>
public enum BattleState
{
    Lobby
}
