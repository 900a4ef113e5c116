// Stand-in for PUN classic's PhotonNetwork (global namespace): offline mode only, one client, no server.
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The client's connection. No Photon server exists here, so only PUN's offline mode works: the
/// host sets offlineMode, then this client is connected, master client, and owner of every view,
/// and rooms are local.
/// </summary>
public static class PhotonNetwork
{
    private static bool offline;

    // Engine.Reset (a fresh start for the host and tests) also makes this a fresh client: not in
    // offline mode, no room.
    static PhotonNetwork()
    {
        Engine.Resetting += () =>
        {
            offlineMode = false;
            automaticallySyncScene = false;
        };
    }

    /// <summary>
    /// Turning offline mode off also drops the local room.
    /// </summary>
    public static bool offlineMode
    {
        get { return offline; }
        set
        {
            offline = value;
            if (!value)
            {
                room = null;
            }
        }
    }

    public static bool connected
    {
        get { return offline; }
    }

    public static bool isMasterClient
    {
        get { return offline; }
    }

    public static Room room { get; private set; }

    public static bool automaticallySyncScene { get; set; }

    /// <summary>
    /// Seconds since the game started (the server clock is the local one offline).
    /// </summary>
    public static double time
    {
        get { return Time.time; }
    }

    /// <summary>
    /// Offline: makes the local room from the options' custom properties (the lobby is not used)
    /// and sends OnJoinedRoom to the scripts. With no connection there is no room to join.
    /// </summary>
    public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (!offline)
        {
            Debug.Log("JoinOrCreateRoom(" + roomName + ") failed: not connected (no Photon server; set PhotonNetwork.offlineMode).");
            return false;
        }

        room = new Room(roomOptions != null ? roomOptions.customRoomProperties : null);
        Engine.Broadcast("OnJoinedRoom");
        return true;
    }

    public static bool LeaveRoom()
    {
        bool wasInRoom = room != null;
        room = null;
        return wasInRoom;
    }

    /// <summary>
    /// Offline no lobby is ever joined, so there is none to leave.
    /// </summary>
    public static bool LeaveLobby()
    {
        return false;
    }

    /// <summary>
    /// Leaves offline mode (and with it the room), so the client is no longer connected.
    /// </summary>
    public static void Disconnect()
    {
        offlineMode = false;
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        return Instantiate(prefabName, position, rotation, group, null);
    }

    /// <summary>
    /// Copies the prefab of that name from Resources into the scene; null (with an error logged)
    /// when there is no such prefab. The group and the instantiation data are not kept: no script
    /// reads them.
    /// </summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
    {
        GameObject prefab = Resources.Load(prefabName) as GameObject;
        if (prefab == null)
        {
            Debug.Log("PhotonNetwork.Instantiate failed: no prefab \"" + prefabName + "\" in Resources.");
            return null;
        }
        return (GameObject)Object.Instantiate(prefab, position, rotation);
    }

    /// <summary>
    /// As Instantiate; the object belongs to the room rather than to a player.
    /// </summary>
    public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
    {
        return Instantiate(prefabName, position, rotation, group, data);
    }

    public static void Destroy(GameObject targetGo)
    {
        Object.Destroy(targetGo);
    }

    public static void LoadLevel(string levelName)
    {
        SceneManager.LoadScene(levelName);
    }
}
