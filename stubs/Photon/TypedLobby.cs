// Stand-in for PUN classic's TypedLobby (global namespace); plain C#, no network.

/// <summary>
/// The lobby a room is listed in. Offline there is no lobby server, so it holds nothing.
/// </summary>
public class TypedLobby
{
}
