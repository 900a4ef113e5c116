// Stand-in for PUN classic's Room (global namespace); plain C#, no network.
using System.Collections.Generic;
using ExitGames.Client.Photon;

/// <summary>
/// The room this client is in. Offline it is the local room made by PhotonNetwork.JoinOrCreateRoom.
/// </summary>
public class Room : RoomInfo
{
    internal Room(Hashtable initialProperties)
    {
        if (initialProperties != null)
        {
            SetCustomProperties(initialProperties);
        }
    }

    /// <summary>
    /// Adds new keys and updates existing ones; a null value removes its key. Offline the values
    /// are set at once: expectedValues (checked by the server) and webForward are not used.
    /// </summary>
    public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
    {
        foreach (KeyValuePair<object, object> entry in propertiesToSet)
        {
            if (entry.Value == null)
            {
                customProperties.Remove(entry.Key);
            }
            else
            {
                customProperties[entry.Key] = entry.Value;
            }
        }
    }
}
