// Stand-in for Unity's UI and scene-management namespaces (UnityEngine.UI,
// UnityEngine.SceneManagement): the UI components as plain data that the host shows.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public float fillAmount = 1;
        public Sprite overrideSprite;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Scrollbar : Behaviour
    {
        public float size;
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class GridLayoutGroup : Behaviour
    {
        public Vector2 cellSize, spacing;
        public RectOffset padding = new RectOffset();
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Only named by the scripts' using lines; nothing of it is called.</summary>
    public static class SceneManager { }
}
