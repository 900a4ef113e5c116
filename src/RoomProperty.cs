/// <summary>
/// Short string keys kept as constants so code reading and writing these room properties agrees on
/// each key; values must stay distinct.
/// </summary>
public class RoomProperty
{
	public const string RedScore = "RS";
	public const string BlueScore = "BS";
	public const string StartTime = "ST";
	public const string MapQueue = "MQ";
	public const string MapIndex = "MI";
	public const string Map = "C0";
	public const string Mode = "C1";
	public const string MapSeed = "MS";
	public const string TotalCreatedEnemies = "TCE";
	public const string TotalDeadEnemies = "TDE";
	public const string MapCreated = "MC";
}
