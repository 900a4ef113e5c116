// Stand-in for Unity's SerializeField and HideInInspector attributes (UnityEngine); plain C#, no engine.
// A [SerializeField] field is copied by Instantiate and set from the data files like a public one.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    // Only hides a public field from Unity's editor; it is still serialized.
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }
}
