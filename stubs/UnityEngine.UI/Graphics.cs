// Stand-in for UnityEngine.UI Graphic, Image, RawImage and CanvasScaler (Unity UI package, not available here).
// Nothing is drawn: they keep what the scripts set, for the host's screen listing.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
        public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
    }

    public class CanvasScaler : MonoBehaviour
    {
        public float scaleFactor = 1f;
    }
}
