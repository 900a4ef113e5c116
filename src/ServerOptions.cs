/*
 * Lists the scene names offered for each game mode and the modes that can be picked, and creates
 * multiplayer rooms through Photon. CreateRoom reads the first entry of a map queue string. It
 * stores the queue, starting counters and that map's name and mode as custom room properties, then
 * joins or creates the room by name.
 */
using ExitGames.Client.Photon;
using UnityEngine;

public class ServerOptions
{
    /// <summary>
    /// Adventure scenes come in one array per name prefix: twelve MS entries and eight each for GB,
    /// HS and RD.
    /// </summary>
    public static string[] AvailableMapsGameModeAdventureMS = {
        "MSSceneLevelAdventure1_1",
        "MSSceneLevelAdventure1_2",
        "MSSceneLevelAdventure2_1",
        "MSSceneLevelAdventure2_2",
        "MSSceneLevelAdventure3_1",
        "MSSceneLevelAdventure3_2",
        "MSSceneLevelAdventure4_1",
        "MSSceneLevelAdventure4_2",
        "MSSceneLevelAdventure5_1",
        "MSSceneLevelAdventure5_2",
        "MSSceneLevelAdventure6_1",
        "MSSceneLevelAdventure6_2",
       
    };
    public static string[] AvailableMapsGameModeAdventureGB = {
        "GBSceneLevelAdventure1_1",
        "GBSceneLevelAdventure1_2",
        "GBSceneLevelAdventure2_1",
        "GBSceneLevelAdventure2_2",
        "GBSceneLevelAdventure3_1",
        "GBSceneLevelAdventure3_2",
        "GBSceneLevelAdventure4_1",
        "GBSceneLevelAdventure4_2",

    };
    public static string[] AvailableMapsGameModeAdventureHS = {
        "HSSceneLevelAdventure1_1",
        "HSSceneLevelAdventure1_2",
        "HSSceneLevelAdventure2_1",
        "HSSceneLevelAdventure2_2",
        "HSSceneLevelAdventure3_1",
        "HSSceneLevelAdventure3_2",
        "HSSceneLevelAdventure4_1",
        "HSSceneLevelAdventure4_2",
    };
    public static string[] AvailableMapsGameModeAdventureRD = {
        "RDSceneLevelAdventure1_1",
        "RDSceneLevelAdventure1_2",
        "RDSceneLevelAdventure2_1",
        "RDSceneLevelAdventure2_2",
        "RDSceneLevelAdventure3_1",
        "RDSceneLevelAdventure3_2",
        "RDSceneLevelAdventure4_1",
        "RDSceneLevelAdventure4_2",
    };

    public static string[] AvailableMapsGameModeSurvival = {
        "LevelSurvival1_1"
    };

    public static string[] AvailableMapsGameModeUpWell = {
        "LevelModeUpWell1_1"
    };

    public static string[] AvailableMapsGameModePlatformLeap = {
        "LevelModePlatformLeap1_1"
    };

    public static GameMode[] AvailableModes;

    /// <summary>
    /// Fills AvailableModes once, before the class is first used, with four modes in this order.
    /// </summary>
    static ServerOptions()
    {
        AvailableModes = new GameMode[] {
            GameMode.Adventure,
            GameMode.Survival,
            GameMode.UpWell,
            GameMode.PlatformLeap
        };
    }

    public static void CreateRoom(string name, string mapQueueString, int skillLevel = 5)
    {
        // Entry 0 of the queue is the map the room starts on; its name and mode go into C0 and C1.
        MapQueueEntry firstMap = MapQueue.GetSingleEntryInMapQueue(mapQueueString, 0);

        RoomOptions roomOptions = new RoomOptions();
        roomOptions.maxPlayers = 4;
        roomOptions.customRoomProperties = new ExitGames.Client.Photon.Hashtable();
        roomOptions.customRoomProperties.Add("MQ", mapQueueString);
        roomOptions.customRoomProperties.Add("RS", (int)RoomState.Lobby); // Room State
        roomOptions.customRoomProperties.Add("BS", (int)BattleState.Lobby); // Battle State
        roomOptions.customRoomProperties.Add("TCE", 1); // Total Created Enemies
        roomOptions.customRoomProperties.Add("TDE", 0); // Total Dead Enemies
        roomOptions.customRoomProperties.Add("MC", 0); // Map Created
        roomOptions.customRoomProperties.Add("MI", 0);
        roomOptions.customRoomProperties.Add("C0", firstMap.Name);
        roomOptions.customRoomProperties.Add("C1", (int)firstMap.Mode); // Game mode
        roomOptions.customRoomProperties.Add("MS", string.Empty);   
        // Only C0 and C1 are exposed to the lobby, so players browsing rooms see the starting map
        // and mode but none of the other properties.
        roomOptions.customRoomPropertiesForLobby = new string[] { "C0", "C1" };

        // If a room with this name already exists, it is joined and these options are not applied;
        // otherwise the room is created with them.
        PhotonNetwork.JoinOrCreateRoom(name, roomOptions, MultiplayerConnector.Lobby);
    }
}
