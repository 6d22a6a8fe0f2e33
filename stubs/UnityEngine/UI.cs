// Stand-in for the engine's UI: canvases, canvas groups, graphics (images, raw images, texts),
// selectables and buttons whose click listeners the scene wires, and the pointer event interfaces
// that the host calls when the mouse enters or leaves an element. A rect's screen position is its
// root canvas's centre plus the anchored positions down to it.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = screenPoint - ScreenCenter(rect);
            return true;
        }

        internal static Vector2 ScreenCenter(RectTransform rect)
        {
            if (rect.parent is RectTransform parent) return ScreenCenter(parent) + rect.anchoredPosition;
            return new Vector2(Host.ScreenWidth / 2f, Host.ScreenHeight / 2f);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
    }

    [Serializable]
    public class UnityEvent
    {
        public List<PersistentCall> calls = new List<PersistentCall>();
        [NonSerialized] private List<UnityAction> runtime;

        // A listener on an engine object is kept as its target and method, as the inspector wires
        // it, so that a copied object's listener calls the copy.
        public void AddListener(UnityAction call)
        {
            if (call.Target is Object target) calls.Add(new PersistentCall { target = target, methodName = call.Method.Name });
            else (runtime ?? (runtime = new List<UnityAction>())).Add(call);
        }

        public void Invoke()
        {
            foreach (PersistentCall call in calls.ToArray())
            {
                if (call.target == null) continue;
                var method = call.target.GetType().GetMethod(call.methodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                try { method.Invoke(call.target, null); }
                catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
            if (runtime != null) foreach (UnityAction call in runtime.ToArray()) call();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        private Material _material;

        public Material material
        {
            get => _material ?? (_material = new Material((Shader)null));
            set => _material = value;
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Text : Graphic
    {
        public string text = "";
        public bool supportRichText = true;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;

        internal static Selectable current;

        public void Select() => current = this;
    }

    public class Button : Selectable
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }
    }
}
