// Stand-in for Unity's UI and event system components: state only (texts, sprites, colors, interactable).
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
        // The stand-in lays nothing out, so there is no size to take from the sprite.
        public void SetNativeSize() { }
    }

    public class Outline : Behaviour
    {
        public Color effectColor;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class InputField : Behaviour
    {
        public string text = string.Empty;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current { get; private set; }

        void OnEnable() { current = this; }

        // Input comes from typed commands, not from a pointer over the drawn UI.
        public bool IsPointerOverGameObject() { return false; }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Placeholder: the scripts import this namespace and use nothing from it.</summary>
    public static class SceneManager { }
}

namespace UnityEngine.SocialPlatforms
{
    /// <summary>Placeholder: the scripts import this namespace and use nothing from it.</summary>
    public static class Social { }
}
