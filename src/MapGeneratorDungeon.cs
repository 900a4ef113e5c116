/// <summary>
/// Map generator of the dungeon levels. The map's MapBorder wall tiles lie under this object, and
/// MapBorder blows them open through Instance.
/// </summary>
public class MapGeneratorDungeon : MapGenerator
{
    /// <summary>
    /// Last instance to run Awake wins, as with the other map generators.
    /// </summary>
    public static MapGeneratorDungeon Instance = null;

    private void Awake()
    {
        Instance = this;
    }
}
