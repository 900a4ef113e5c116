// Stand-in for Unity's UI components Graphic, Text, Image and Slider
// (UnityEngine.UI); plain C#, no engine. Nothing is drawn; what was set is kept.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    // value stays between 0 and maxValue, as Unity's slider keeps it in its range.
    public class Slider : MonoBehaviour
    {
        private float current;
        private float maximum = 1f;

        public float maxValue
        {
            get { return maximum; }
            set { maximum = value; this.value = current; }
        }

        public float value
        {
            get { return current; }
            set { current = Mathf.Clamp(value, 0f, maximum); }
        }
    }
}
