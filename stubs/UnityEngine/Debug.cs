// Stand-in for Unity's Debug (UnityEngine); plain C#, no engine. Log prints a line to standard output.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message == null ? "Null" : message.ToString()); }
    }
}
