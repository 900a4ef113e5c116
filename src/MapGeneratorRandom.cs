/// <summary>
/// Map generator of the random levels. The map's MapBorder wall tiles lie under this object, and
/// MapBorder blows them open through Instance.
/// </summary>
public class MapGeneratorRandom : MapGenerator
{
    /// <summary>
    /// Last instance to run Awake wins, as with the other map generators.
    /// </summary>
    public static MapGeneratorRandom Instance = null;

    private void Awake()
    {
        Instance = this;
    }
}
