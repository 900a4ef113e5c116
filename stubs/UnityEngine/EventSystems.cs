// Stand-in for Unity's UnityEngine.EventSystems namespace, imported by PlayerCrosshair.cs with nothing in
// it used; plain C#, no engine. Unity's EventSystem (routes pointer and key events to UI) stands for it.
namespace UnityEngine.EventSystems
{
    internal class EventSystem : MonoBehaviour
    {
    }
}
