// Stand-in for Unity's Application (UnityEngine), only the folder PlayerPrefs saves to; plain C#, no engine.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        // The host may set it (Unity picks a folder per game); by default a temporary folder of this process.
        public static string persistentDataPath { get; set; } =
            Path.Combine(Path.GetTempPath(), "UnityStandIn-" + Environment.ProcessId);
    }
}
