// Stand-in for ExitGames.Client.Photon.Hashtable (Photon's property table); plain C#, no network.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    /// <summary>
    /// The key/value table Photon uses for room properties. Reading a key that is not there gives
    /// null instead of throwing.
    /// </summary>
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get
            {
                object value;
                return TryGetValue(key, out value) ? value : null;
            }
            set { base[key] = value; }
        }
    }
}
