// Stand-in for PUN classic's PhotonPlayer (global namespace); plain C#, no network.

/// <summary>
/// A client in the room.
/// </summary>
public class PhotonPlayer
{
    private readonly bool local;

    public bool isLocal
    {
        get { return local; }
    }

    public string name { get; }
}
