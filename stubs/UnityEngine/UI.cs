// Stand-in for the Unity engine and its UI packages, not the engine: UI components hold their
// values and draw nothing.
namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        public float value;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
    }
}

// Nothing in these two is called; src/ only names them in using lines.
namespace UnityEngine.Rendering
{
    internal class Unused
    {
    }
}

namespace UnityEngine.Serialization
{
    internal class Unused
    {
    }
}
