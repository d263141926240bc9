// Stand-in for the Unity engine (not the real engine): UI holders, pointer events driven by the host's clicks, and a placeholder for UnityEngine.SceneManagement.
using System;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public RectTransform rectTransform => GetComponent<RectTransform>();
    }

    public class Image : Graphic
    {
        float mFillAmount = 1;
        public Sprite sprite { get; set; }
        public float fillAmount { get => mFillAmount; set => mFillAmount = Mathf.Clamp01(value); }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }
        void Awake() => current = this;
        void OnEnable() => current = this;

        // Host call: pointer down, up and click on the active object of that name or path (GameObject.Find
        // rules), each going to the nearest object from it up through its parents that handles it.
        public bool Click(string nameOrPath)
        {
            var go = GameObject.Find(nameOrPath);
            if (go == null) return false;
            var data = new PointerEventData(this);
            Execute<IPointerDownHandler>(go, h => h.OnPointerDown(data));
            Execute<IPointerUpHandler>(go, h => h.OnPointerUp(data));
            Execute<IPointerClickHandler>(go, h => h.OnPointerClick(data));
            return true;
        }

        static void Execute<T>(GameObject go, Action<T> call)
        {
            for (var t = go.transform; t != null; t = t.parent)
            {
                bool handled = false;
                foreach (var c in t.gameObject.GetComponents<Component>())
                {
                    if (!(c is T h) || !c || (c is Behaviour b && !(b.enabled && b.gameObject.activeInHierarchy))) continue;
                    handled = true;
                    try { call(h); } catch (Exception e) { Debug.LogException(e); }
                }
                if (handled) return;
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    // Placeholder so that `using UnityEngine.SceneManagement;` compiles: there are no scene loads.
    public enum LoadSceneMode { Single, Additive }
}
