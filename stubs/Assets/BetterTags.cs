// Stand-in for the BetterTags asset's Tag component (namespace BetterTags); plain C#, no engine.
using System;
using System.Collections.Generic;

namespace BetterTags
{
    /// <summary>
    /// Gives an object any number of extra tag names beside Unity's single tag. Names match
    /// regardless of case (the asset stores them lower-cased).
    /// </summary>
    public class Tag : UnityEngine.MonoBehaviour
    {
        public List<string> tags = new List<string>();

        public bool HasTag(string tag)
        {
            return tags.Exists(t => string.Equals(t, tag, StringComparison.OrdinalIgnoreCase));
        }
    }
}
