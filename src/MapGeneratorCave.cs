/// <summary>
/// Map generator of the cave levels. The map's MapBorder wall tiles lie under this object, and
/// MapBorder blows them open through Instance.
/// </summary>
public class MapGeneratorCave : MapGenerator
{
    /// <summary>
    /// Last instance to run Awake wins, as with the other map generators.
    /// </summary>
    public static MapGeneratorCave Instance = null;

    private void Awake()
    {
        Instance = this;
    }
}
