// Stand-in for Unity's UI, event and scene modules (not Unity's code): plain widgets that keep their values.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        List<Action> _listeners = new List<Action>();
        public void AddListener(Action call) { _listeners.Add(call); }
        public void RemoveAllListeners() { _listeners.Clear(); }
        public void Invoke() { foreach (var l in _listeners.ToArray()) l(); }
    }
}

namespace UnityEngine
{
    public class CanvasGroup : Behaviour { public float alpha = 1f; public bool interactable = true; public bool blocksRaycasts = true; }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
        /// <summary>
        /// Does nothing here; in Unity it resizes the graphic to the native pixel size of its
        /// sprite or texture.
        /// </summary>
        public void SetNativeSize() { }
    }
    public class Text : Graphic { public string text = ""; }
    public class Image : Graphic { public Sprite sprite; }
    public class RawImage : Graphic { public Texture texture; }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        /// <summary>
        /// Adds an Image when the object has none, unlike Unity, where this returns the target
        /// graphic as an Image, possibly null.
        /// </summary>
        public Image image { get { return GetComponent<Image>() ?? gameObject.AddComponent<Image>(); } }
    }
    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        internal override void OnCloned() { base.OnCloned(); onClick = new ButtonClickedEvent(); }
    }
    public class LayoutElement : MonoBehaviour { public float preferredWidth; }
    /// <summary>Each frame places the active children side by side, left to right, centred on the group.</summary>
    public class HorizontalLayoutGroup : MonoBehaviour
    {
        static float Width(Transform child)
        {
            LayoutElement element = child.GetComponent<LayoutElement>();
            return element != null ? element.preferredWidth : ((RectTransform)child).sizeDelta.x;
        }
        /// <summary>
        /// No spacing, padding or alignment settings are applied, unlike Unity's layout group.
        /// </summary>
        void LateUpdate()
        {
            var children = new List<Transform>();
            foreach (Transform child in transform) if (child.gameObject.activeSelf) children.Add(child);
            float x = 0;
            foreach (var child in children) x -= Width(child) / 2;
            foreach (var child in children)
            {
                float w = Width(child);
                child.localPosition = new Vector3(x + w / 2, child.localPosition.y, child.localPosition.z);
                x += w;
            }
        }
    }
    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
        public RectTransform viewport;
        public Vector2 velocity;
        public float horizontalNormalizedPosition;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { public Vector2 position; }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }
    public class AsyncOperation { public bool isDone; }
    /// <summary>The other scenes are not in this project: a load is logged and recorded.</summary>
    public static class SceneManager
    {
        public static string requestedScene;
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            requestedScene = sceneName;
            Debug.Log("LoadSceneAsync " + sceneName);
            // No scene loads, and isDone stays false.
            return new AsyncOperation();
        }
    }
}
