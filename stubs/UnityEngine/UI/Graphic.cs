// Stand-in for the Unity engine: UI graphics (Graphic, Text, Image, Mask) as plain state.
namespace UnityEngine.UI {
    public class Graphic : MonoBehaviour {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Text : Graphic {
        public string text = "";
        public int fontSize = 14;
        public TextAnchor alignment = TextAnchor.UpperLeft;
    }

    public class Image : Graphic {
        public Sprite sprite;
        /// <summary>Sizes the rect to the sprite's art; the placeholder sprites have none, so the rect keeps its size.</summary>
        public void SetNativeSize() { }
    }

    public class Mask : MonoBehaviour { }
}
