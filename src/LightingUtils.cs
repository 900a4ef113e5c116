/// <summary>
/// Lighting layer numbers used by GOUtils to keep each player's lights on that player's layer.
/// </summary>
public static class LightingUtils
{
    /// <summary>
    /// Unity layer numbers (0 to 31). The lights of an object on layer L go on layer L + Offset,
    /// so a player object on layer 8 has its lights on Player1 (20). Player1 to Player4 and
    /// ReadTheWalls lie above the layers the game uses for objects (0 to 13).
    /// </summary>
    public enum LightLayers
    {
        Offset = 12,
        Player1 = 20,
        Player2 = 21,
        Player3 = 22,
        Player4 = 23,
        ReadTheWalls = 24
    }
}
