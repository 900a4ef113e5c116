/// <summary>
/// State of one FogOfWar cell: never seen, seen before but not now, or seen by a player now.
/// </summary>
public enum FogState
{
    Unseen,
    Seen,
    Active
}
