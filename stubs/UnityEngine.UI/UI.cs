// Stand-in for Unity's UI components: a label's text and an image's colour.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Color color = new Color(1f, 1f, 1f);
    }
}
