// Stand-in for the ControlFreak2 touch-input asset: the namespace only (scripts import it, use nothing).

namespace ControlFreak2
{
    /// <summary>
    /// Placeholder so that `using ControlFreak2;` compiles; nothing of the asset is called.
    /// </summary>
    internal static class CF2Input
    {
    }
}
