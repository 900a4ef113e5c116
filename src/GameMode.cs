/// <summary>
/// The game modes a room can play, one per GameModeBase subclass. The room keeps the current one
/// as an int in the room property C1, so the order of the members must not change.
/// </summary>
public enum GameMode
{
    Adventure,
    Survival,
    UpWell,
    PlatformLeap
}
