// Stand-ins for Unity's UI (UnityEngine.UI), the Unity UI Extensions' HorizontalScrollSnap and the
// UnityEngine.SceneManagement namespace. Nothing is drawn: each keeps its state so that it can be read.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class RawImage : MonoBehaviour
    {
        public Texture texture;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Toggle : MonoBehaviour
    {
        public bool isOn = true;
    }

    public class LayoutElement : MonoBehaviour { }
}

namespace UnityEngine.UI.Extensions
{
    /// <summary>Snaps a horizontal scroll view to its pages; no layout is simulated.</summary>
    public class HorizontalScrollSnap : MonoBehaviour
    {
        public void Init() { }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>SceneLoader names this namespace; scenes are loaded through Application here.</summary>
    public static class SceneManager { }
}
