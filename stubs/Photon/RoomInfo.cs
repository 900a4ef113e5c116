// Stand-in for PUN classic's RoomInfo (global namespace); plain C#, no network.
using ExitGames.Client.Photon;

/// <summary>
/// What is known of a room: its custom properties.
/// </summary>
public class RoomInfo
{
    private readonly Hashtable properties = new Hashtable();

    public Hashtable customProperties
    {
        get { return properties; }
    }
}
