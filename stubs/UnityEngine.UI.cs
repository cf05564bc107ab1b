// Stand-in for the Unity engine, continued: events, UI, pointer events and scenes.
namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private UnityAction m_Calls;

        public void AddListener(UnityAction call) => m_Calls += call;

        public void Invoke() => m_Calls?.Invoke();
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Button : Component
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    // Scenes are not written, so loading one only makes it the active scene.
    public static class SceneManager
    {
        private static Scene s_Active;

        /// <summary>
        /// The scene becomes active at once and nothing is returned; Unity loads over later frames
        /// and returns an AsyncOperation.
        /// </summary>
        public static void LoadSceneAsync(string sceneName) => s_Active = new Scene { name = sceneName };

        public static Scene GetActiveScene() => s_Active;
    }
}
