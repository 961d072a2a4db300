// Stand-in for Unity's UI, event system, events and scene manager (not a rebuild of them): plain state
// that the code sets and reads back. Nothing is drawn; a button's handler is called by the host or a
// test; a scene loads over a few frames of the player loop.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
        public virtual void SetNativeSize() { }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Button : Behaviour { }

    public class CanvasScaler : Behaviour
    {
        public float matchWidthOrHeight { get; set; }
        public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
    }

    public class ScrollRect : Behaviour
    {
        public float verticalNormalizedPosition { get; set; } = 1f;
        public virtual void OnBeginDrag(EventSystems.PointerEventData eventData) { }
        public virtual void OnEndDrag(EventSystems.PointerEventData eventData) { }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public int pixelDragThreshold { get; set; } = 10;
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The operation finishes over a few frames, then the scene is built.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            Queue(sceneName, 3);
            Engine.pendingOperation = op;
            return op;
        }

        static void Queue(string sceneName, int frames)
        {
            if (Engine.pendingOperation != null) Engine.pendingOperation.isDone = true;
            Engine.pendingScene = sceneName;
            Engine.pendingOperation = null;
            Engine.pendingFrames = frames;
        }
    }
}
