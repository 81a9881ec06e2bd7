// Stand-ins for Unity's UI (UnityEngine.UI), event system (UnityEngine.EventSystems) and scene manager
// (UnityEngine.SceneManagement): the members that the scripts call, holding what they are given.
namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        public float value;
    }

    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Sprite overrideSprite;
    }

    public class RawImage : Behaviour
    {
        public RectTransform rectTransform => (RectTransform)transform;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current;
        public GameObject currentSelectedGameObject;
        // Set by the host: whether this frame's tap landed on the UI.
        public bool pointerOverUI;

        public EventSystem() => current = this;

        public bool IsPointerOverGameObject() => pointerOverUI;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadSceneAsync(int sceneBuildIndex) => Application.LoadLevel(sceneBuildIndex);
    }
}
