// Plain stand-in for the Unity engine: UnityEvent and UnityAction, the EventSystems handlers, UI components, TextMesh Pro text.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    /// <summary>
    /// A listener without arguments.
    /// </summary>
    public delegate void UnityAction();

    /// <summary>
    /// A listener with one argument.
    /// </summary>
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// A listener with two arguments.
    /// </summary>
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>
    /// Base of the UnityEvents: the run-time listeners, called in the order they were added.
    /// </summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        private readonly List<Delegate> m_listeners = new List<Delegate>();

        internal void Add(Delegate call)
        {
            if (call != null)
            {
                m_listeners.Add(call);
            }
        }

        /// <summary>
        /// Removes every registered delegate equal to call.
        /// </summary>
        internal void Remove(Delegate call)
        {
            m_listeners.RemoveAll(d => d.Equals(call));
        }

        /// <summary>
        /// The listeners as they are when an Invoke starts; changes made by a listener apply to the
        /// next Invoke.
        /// </summary>
        internal Delegate[] Snapshot() => m_listeners.ToArray();
    }

    /// <summary>
    /// An event without arguments.
    /// </summary>
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public UnityEvent()
        {
        }

        public void AddListener(UnityAction call) => Add(call);

        public void RemoveListener(UnityAction call) => Remove(call);

        public void Invoke()
        {
            foreach (Delegate d in Snapshot())
            {
                ((UnityAction)d)();
            }
        }
    }

    /// <summary>
    /// An event with one argument (derive a concrete class from it, as in Unity).
    /// </summary>
    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        protected UnityEvent()
        {
        }

        public void AddListener(UnityAction<T0> call) => Add(call);

        public void RemoveListener(UnityAction<T0> call) => Remove(call);

        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in Snapshot())
            {
                ((UnityAction<T0>)d)(arg0);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Marker of the interfaces the event system delivers to.
    /// </summary>
    public interface IEventSystemHandler
    {
    }

    /// <summary>
    /// The pointer entered the object.
    /// </summary>
    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    /// <summary>
    /// The pointer left the object.
    /// </summary>
    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    /// <summary>
    /// The object was clicked.
    /// </summary>
    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    /// <summary>
    /// The pointer was pressed on the object.
    /// </summary>
    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    /// <summary>
    /// The pointer was released after a press on the object.
    /// </summary>
    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    /// <summary>
    /// The pointer moved while pressed on the object.
    /// </summary>
    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    /// <summary>
    /// Base of event data.
    /// </summary>
    public class BaseEventData
    {
        public BaseEventData()
        {
        }
    }

    /// <summary>
    /// Pointer event data: the pointer position in screen pixels.
    /// </summary>
    public class PointerEventData : BaseEventData
    {
        public PointerEventData()
        {
        }

        public Vector2 position { get; set; }
    }

    /// <summary>
    /// Base of the UI components.
    /// </summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected UIBehaviour()
        {
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// Base of the interactive UI components.
    /// </summary>
    public class Selectable : UIBehaviour
    {
    }

    /// <summary>
    /// A button; invoking onClick calls its listeners.
    /// </summary>
    public class Button : Selectable
    {
        /// <summary>
        /// The event type of onClick.
        /// </summary>
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    /// <summary>
    /// A text input field.
    /// </summary>
    public class InputField : Selectable
    {
        private string m_text = "";

        public string text
        {
            get => m_text;
            set => m_text = value ?? "";
        }

        internal override void CopyEngineState(Component source)
        {
            base.CopyEngineState(source);
            m_text = ((InputField)source).m_text;
        }
    }

    /// <summary>
    /// A dropdown; value is the selected option's index.
    /// </summary>
    public class Dropdown : Selectable
    {
        public int value { get; set; }

        internal override void CopyEngineState(Component source)
        {
            base.CopyEngineState(source);
            value = ((Dropdown)source).value;
        }
    }

    /// <summary>
    /// Base of drawn UI elements: a colour.
    /// </summary>
    public abstract class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;

        internal override void CopyEngineState(Component source)
        {
            base.CopyEngineState(source);
            color = ((Graphic)source).color;
        }
    }

    /// <summary>
    /// A graphic that a mask can clip.
    /// </summary>
    public abstract class MaskableGraphic : Graphic
    {
    }

    /// <summary>
    /// A UI text.
    /// </summary>
    public class Text : MaskableGraphic
    {
        private string m_text = "";

        public string text
        {
            get => m_text;
            set => m_text = value ?? "";
        }

        internal override void CopyEngineState(Component source)
        {
            base.CopyEngineState(source);
            m_text = ((Text)source).m_text;
        }
    }

    /// <summary>
    /// A UI image: a sprite and a fill amount in 0..1.
    /// </summary>
    public class Image : MaskableGraphic
    {
        private float m_fillAmount = 1f;

        public Sprite sprite { get; set; }

        public float fillAmount
        {
            get => m_fillAmount;
            set => m_fillAmount = Mathf.Clamp01(value);
        }

        internal override void CopyEngineState(Component source)
        {
            base.CopyEngineState(source);
            var image = (Image)source;
            sprite = image.sprite;
            m_fillAmount = image.m_fillAmount;
        }
    }
}

namespace TMPro
{
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Base of TextMesh Pro texts.
    /// </summary>
    public abstract class TMP_Text : MaskableGraphic
    {
        private string m_text = "";

        public string text
        {
            get => m_text;
            set => m_text = value ?? "";
        }

        internal override void CopyEngineState(Component source)
        {
            base.CopyEngineState(source);
            m_text = ((TMP_Text)source).m_text;
        }
    }

    /// <summary>
    /// A TextMesh Pro text in the world.
    /// </summary>
    public class TextMeshPro : TMP_Text
    {
    }
}
