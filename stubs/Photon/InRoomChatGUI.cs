// Stand-in for PUN classic's InRoomChatGUI utility script (global namespace); plain C#, no network.
using System.Collections.Generic;

/// <summary>
/// The in-room chat box; keeps the lines it shows.
/// </summary>
public class InRoomChatGUI : Photon.MonoBehaviour
{
    internal List<string> messages = new List<string>();

    public void AddLine(string newLine)
    {
        messages.Add(newLine);
    }
}
