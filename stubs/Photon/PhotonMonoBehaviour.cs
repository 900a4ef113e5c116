// Stand-in for PUN classic's Photon.MonoBehaviour; plain C#, no network.

namespace Photon
{
    /// <summary>
    /// A script with quick access to the PhotonView of its object.
    /// </summary>
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        /// <summary>
        /// The object's PhotonView; one is added if the object has none.
        /// </summary>
        public PhotonView photonView
        {
            get
            {
                PhotonView view = GetComponent<PhotonView>();
                if (view == null)
                {
                    view = gameObject.AddComponent<PhotonView>();
                }
                return view;
            }
        }
    }
}
