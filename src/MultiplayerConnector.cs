/// <summary>
/// The Photon lobby the game lists its rooms in.
/// </summary>
public class MultiplayerConnector
{
    public static TypedLobby Lobby = new TypedLobby();
}
