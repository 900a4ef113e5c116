using UnityEngine;

/// <summary>
/// Tells the game mode components which one of them is in charge: each mode's Update runs only
/// while it is CurrentGameMode.
/// </summary>
public static class GameModeManager
{
    /// <summary>
    /// The game mode component of the loaded level whose GetGameModeType() is the room's mode
    /// (room property C1). Null when there is no room, the room has no mode, or the level has no
    /// component for it.
    /// </summary>
    public static GameModeBase CurrentGameMode
    {
        get
        {
            if (PhotonNetwork.room == null || !(PhotonNetwork.room.customProperties["C1"] is int))
            {
                return null;
            }
            GameMode roomMode = (GameMode)(int)PhotonNetwork.room.customProperties["C1"];
            foreach (GameModeBase gameMode in Object.FindObjectsOfType<GameModeBase>())
            {
                if (gameMode.GetGameModeType() == roomMode)
                {
                    return gameMode;
                }
            }
            return null;
        }
    }
}
