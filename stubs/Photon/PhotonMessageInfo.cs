// Stand-in for PUN classic's PhotonMessageInfo (global namespace); plain C#, no network.

/// <summary>
/// Details of a received network message. No message arrives offline, so it carries nothing.
/// </summary>
public struct PhotonMessageInfo
{
}
