// Stand-in for UnityEngine.Texture, Texture2D, Sprite and TextMesh (not Unity's code): they hold
// their values; nothing is loaded or drawn.
namespace UnityEngine
{
    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture { }

    public sealed class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
    }

    public sealed class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }
}
