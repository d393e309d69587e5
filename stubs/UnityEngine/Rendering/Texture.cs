// Stand-in for UnityEngine.Texture, Sprite and TextMesh (not Unity's code): they hold
// their values; nothing is loaded or drawn.
namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public sealed class Sprite : Object
    {
    }

    public sealed class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }
}
