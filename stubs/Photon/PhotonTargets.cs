// Stand-in for PUN classic's PhotonTargets (global namespace); plain C#, no network.

/// <summary>
/// Who receives an RPC. With one client and no server every target is this client.
/// </summary>
public enum PhotonTargets
{
    All,
    AllBufferedViaServer
}
