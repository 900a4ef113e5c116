/// <summary>
/// One map of the room's map queue: the scene to load and the game mode played on it.
/// </summary>
public class MapQueueEntry
{
    public string Name;
    public GameMode Mode;
}
