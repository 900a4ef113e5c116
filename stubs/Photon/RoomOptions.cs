// Stand-in for PUN classic's RoomOptions (global namespace); plain C#, no network.

/// <summary>
/// The settings a room is created with.
/// </summary>
public class RoomOptions
{
    public byte maxPlayers;
    public ExitGames.Client.Photon.Hashtable customRoomProperties;
    public string[] customRoomPropertiesForLobby;
}
