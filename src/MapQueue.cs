using System;

/// <summary>
/// Reads the map rotation kept in the room property "MQ". The queue is a string of entries
/// separated by ';', each entry the scene name and the GameMode name separated by ':', e.g.
/// "MSSceneLevelAdventure1_1:Adventure;LevelSurvival1_1:Survival". The room property "MI" holds
/// the index of the map being played.
/// </summary>
public static class MapQueue
{
    /// <summary>
    /// The entry at index (0 is the first); an index past the end throws.
    /// </summary>
    public static MapQueueEntry GetSingleEntryInMapQueue(string mapQueueString, int index)
    {
        string[] entry = GetEntries(mapQueueString)[index].Split(':');
        return new MapQueueEntry
        {
            Name = entry[0],
            Mode = (GameMode)Enum.Parse(typeof(GameMode), entry[1])
        };
    }

    /// <summary>
    /// Number of maps in the current room's queue.
    /// </summary>
    public static int GetCurrentMapQueueLength()
    {
        return GetEntries((string)PhotonNetwork.room.customProperties["MQ"]).Length;
    }

    /// <summary>
    /// The entry after the room's current one (MI); after the last map the queue starts again at
    /// the first.
    /// </summary>
    public static MapQueueEntry GetNextMap()
    {
        int mapIndex = (int)PhotonNetwork.room.customProperties["MI"];
        return GetSingleEntryInMapQueue((string)PhotonNetwork.room.customProperties["MQ"], (mapIndex + 1) % GetCurrentMapQueueLength());
    }

    private static string[] GetEntries(string mapQueueString)
    {
        return mapQueueString.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
    }
}
