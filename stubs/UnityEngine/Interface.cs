/*
 * Stand-in for Unity's UI (UnityEngine.UI) and event system (UnityEngine.EventSystems): Canvas,
 * Image, RawImage, Selectable with explicit navigation, Button, Scrollbar, ScrollRect, the current
 * EventSystem with its selected object, and ExecuteEvents with the move and submit handlers.
 */
using System;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }
}

namespace UnityEngine.EventSystems
{
    public enum MoveDirection { Left, Up, Right, Down, None }

    public interface IEventSystemHandler { }
    public interface IMoveHandler : IEventSystemHandler { void OnMove(AxisEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }

    public class UIBehaviour : MonoBehaviour { }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class AxisEventData : BaseEventData
    {
        public MoveDirection moveDir = MoveDirection.None;
        public AxisEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public class EventSystem : UIBehaviour
    {
        public GameObject firstSelectedGameObject;
        [NonSerialized] private GameObject _selecionado;

        public static EventSystem current { get; private set; }
        public GameObject currentSelectedGameObject => _selecionado;

        public void SetSelectedGameObject(GameObject selected) => _selecionado = selected;

        private void Awake() => current = this;
        private void Start() => _selecionado = _selecionado ?? firstSelectedGameObject;
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<IMoveHandler> moveHandler => (h, d) => h.OnMove((AxisEventData)d);
        public static EventFunction<ISubmitHandler> submitHandler => (h, d) => h.OnSubmit(d);

        /// <summary>Sends the event to each active and enabled handler on the target.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (!target || !target.activeInHierarchy)
                return false;
            bool tratado = false;
            foreach (T h in target.GetComponents<T>())
                if (!(h is Behaviour b) || b.enabled)
                {
                    functor(h, eventData);
                    tratado = true;
                }
            return tratado;
        }
    }
}

namespace UnityEngine.UI
{
    public struct ColorBlock
    {
        public Color normalColor, highlightedColor;
        public static ColorBlock defaultColorBlock => new ColorBlock { normalColor = Color.white, highlightedColor = new Color(0.96f, 0.96f, 0.96f) };
    }

    public struct Navigation
    {
        public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3, Explicit = 4 }
        public Mode mode;
        public Selectable selectOnUp, selectOnDown, selectOnLeft, selectOnRight;
    }

    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;

        /// <summary>Nothing is drawn, so the colour is reached at once.</summary>
        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) => color = targetColor;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Selectable : UIBehaviour, IMoveHandler
    {
        public Navigation navigation;
        public ColorBlock colors = ColorBlock.defaultColorBlock;
        public bool interactable = true;

        public bool IsInteractable() => interactable && isActiveAndEnabled;

        /// <summary>Explicit navigation moves the selection to the neighbour in that direction.</summary>
        public void OnMove(AxisEventData eventData)
        {
            if (navigation.mode != Navigation.Mode.Explicit)
                return;
            Selectable proximo = eventData.moveDir switch
            {
                MoveDirection.Up => navigation.selectOnUp,
                MoveDirection.Down => navigation.selectOnDown,
                MoveDirection.Left => navigation.selectOnLeft,
                MoveDirection.Right => navigation.selectOnRight,
                _ => null,
            };
            if (proximo && proximo.IsInteractable())
                EventSystem.current.SetSelectedGameObject(proximo.gameObject);
        }
    }

    public class Button : Selectable, ISubmitHandler
    {
        public class ButtonClickedEvent : Events.UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public void OnSubmit(BaseEventData eventData) => Press();

        /// <summary>A click or a submit: only an active, enabled and interactable button answers.</summary>
        internal bool Press()
        {
            if (!IsInteractable())
                return false;
            onClick.Invoke();
            return true;
        }
    }

    public class Scrollbar : Selectable
    {
        private float _valor;
        public float value { get => _valor; set => _valor = Mathf.Clamp01(value); }
    }

    public class ScrollRect : UIBehaviour
    {
        private float _posicaoVertical = 1;
        public float verticalNormalizedPosition { get => _posicaoVertical; set => _posicaoVertical = Mathf.Clamp01(value); }
    }
}
