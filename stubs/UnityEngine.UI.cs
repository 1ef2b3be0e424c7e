// Plain stand-in for Unity's UI components (namespace UnityEngine.UI): nothing is drawn, each holds
// what the scripts set and the host reads.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        float fill = 1;

        /// <summary>
        /// Kept between 0 and 1, as the engine keeps it.
        /// </summary>
        public float fillAmount
        {
            get => fill;
            set => fill = System.Math.Clamp(value, 0, 1);
        }

        public Sprite sprite { get; set; }
    }

    public class Text : Behaviour
    {
        public string text { get; set; } = string.Empty;
    }

    public class Button : Behaviour
    {
        /// <summary>
        /// The button's graphic, an Image on its object.
        /// </summary>
        public Image image { get; set; }
    }
}
