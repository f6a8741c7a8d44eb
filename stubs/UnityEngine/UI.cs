// Stand-in for UnityEngine.UI, UnityEngine.Events and UnityEngine.EventSystems: texts, images, buttons,
// toggles, their events and the drag handlers. The player in stubs/Player taps and drags them.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    /// <summary>
    /// Empty in this stub, so UnityEvent&lt;T0&gt; has no RemoveAllListeners, unlike Unity, where
    /// UnityEventBase gives that method to both event classes.
    /// </summary>
    public class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke() => new List<UnityAction>(calls).ForEach(c => c());
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0) => new List<UnityAction<T0>>(calls).ForEach(c => c(arg0));
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { public Vector2 delta; }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
        internal override string Describe() => "\"" + text + "\"";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        internal override string Describe() => sprite == null ? null : string.Format("sprite={0} {1}x{2}", sprite.texture.name, sprite.texture.width, sprite.texture.height);
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        internal override string Describe() => !enabled ? "disabled" : interactable ? null : "not interactable";
    }

    public class Button : Selectable { public UnityEvent onClick = new UnityEvent(); }

    public class Toggle : Selectable
    {
        bool on;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        /// <summary>A change raises onValueChanged.</summary>
        public bool isOn
        {
            get => on;
            set { if (on != value) onValueChanged.Invoke(on = value); }
        }

        internal override string Describe() => on ? "on" : "off";
    }
}
