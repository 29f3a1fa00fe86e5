// Stand-in for Unity's UI (UnityEngine.UI, .EventSystems, .Events, .U2D): Canvas, CanvasGroup, Graphic, Text, Image, Button, Slider, CanvasScaler, GraphicRaycaster, Sprite, SpriteAtlas, UnityEvent.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            if (cam == null) return worldPoint;
            var c = cam.transform.position;
            float k = Screen.height / (2f * cam.orthographicSize);
            return new Vector2((worldPoint.x - c.x) * k + Screen.width / 2f, (worldPoint.y - c.y) * k + Screen.height / 2f);
        }
    }

    public class Sprite : Object { }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        readonly List<string> spriteNames;
        public SpriteAtlas(params string[] spriteNames) { this.spriteNames = new List<string>(spriteNames); }
        public Sprite GetSprite(string name) => spriteNames.Contains(name) ? new Sprite { name = name + "(Clone)" } : null;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (var c in calls.ToArray()) c(); }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public abstract class BaseRaycaster : UIBehaviour
    {
        public virtual int sortOrderPriority => int.MinValue;
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
    }

    public class Selectable : UIBehaviour
    {
        /// <summary>
        /// Only a disabled Canvas on this transform or an ancestor makes this false. Unity instead
        /// reads the Selectable's interactable flag and any CanvasGroup above it.
        /// </summary>
        public bool IsInteractable()
        {
            for (var t = transform; t != null; t = t.parent)
                foreach (var c in t.gameObject.GetComponents<Behaviour>())
                {
                    if (c is Canvas cv && !cv.enabled) return false;
                }
            return true;
        }
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        // The player's click: runs onClick only when a user could press the button.
        public bool Press()
        {
            if (!isActiveAndEnabled || !IsInteractable()) return false;
            try { onClick.Invoke(); }
            catch (Exception e) { Engine.Report(this, "onClick", e); }
            return true;
        }
    }

    public class Slider : Selectable
    {
        float v;
        /// <summary>
        /// Clamped to a fixed 0 to 1 range, whereas Unity's Slider clamps to its minValue and
        /// maxValue.
        /// </summary>
        public float value { get => v; set => v = Mathf.Clamp(value, 0f, 1f); }
    }

    public class CanvasScaler : UIBehaviour
    {
        public float matchWidthOrHeight;
    }

    public class GraphicRaycaster : BaseRaycaster { }
}
