/// <summary>
/// Direction a dungeon wing grows in; Any lets each step pick a free neighbour at random. Any comes
/// first, so a wing left unset grows in any direction.
/// </summary>
public enum MapWaveDirection
{
    Any,
    North,
    South,
    East,
    West
}
