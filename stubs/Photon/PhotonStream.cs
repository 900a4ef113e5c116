// Stand-in for PUN classic's PhotonStream (global namespace); plain C#, no network.
using System.Collections.Generic;

/// <summary>
/// The values a view writes for, or reads from, its peers in OnPhotonSerializeView, in order.
/// There is no peer offline, so PUN's stand-in never calls OnPhotonSerializeView.
/// </summary>
public class PhotonStream
{
    private readonly bool writing;
    private readonly Queue<object> values = new Queue<object>();

    public bool isWriting
    {
        get { return writing; }
    }

    public void SendNext(object obj)
    {
        values.Enqueue(obj);
    }

    public object ReceiveNext()
    {
        return values.Dequeue();
    }
}
