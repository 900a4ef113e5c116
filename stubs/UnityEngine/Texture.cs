// Stand-in for Unity's Texture, Texture2D, TextureFormat and Material (UnityEngine); plain C#, no engine.
// A Texture2D keeps its pixels in memory.
namespace UnityEngine
{
    public enum TextureFormat
    {
        ARGB32
    }

    public class Texture : Object
    {
        internal Texture() { }
    }

    public class Texture2D : Texture
    {
        private int width;
        private int height;
        private Color[] pixels;

        internal Texture2D() : this(1, 1, TextureFormat.ARGB32, false, false) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        // Coordinates outside the texture wrap round, as with a new texture's wrap mode (Repeat) in Unity.
        public void SetPixel(int x, int y, Color color) { pixels[Index(x, y)] = color; }

        // Not called by the game; the host reads what was drawn.
        public Color GetPixel(int x, int y) { return pixels[Index(x, y)]; }

        // Unity uploads the pixels to the graphics card here; without one, the pixels in memory are all.
        public void Apply() { }

        private int Index(int x, int y)
        {
            x = (x % width + width) % width;
            y = (y % height + height) % height;
            return y * width + x;
        }
    }

    public class Material : Object
    {
        internal Material() { }

        public Texture mainTexture { get; set; }
    }
}
