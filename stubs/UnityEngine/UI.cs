// Stand-in for the Unity engine: UnityEngine.UI (state only; nothing is laid out or drawn).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public Material material;

        public RectTransform rectTransform
        {
            get { return EngineLoop.MakeRectTransform(gameObject); }
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
        public bool preserveAspect;

        public void SetNativeSize()
        {
            if (sprite != null)
            {
                // Takes the sprite's rect size as it is; Unity divides it by the pixels-per-unit
                // ratio.
                rectTransform.sizeDelta = sprite.rect.size;
            }
        }
    }

    public class Text : Graphic
    {
        public string text = "";
        public TextAnchor alignment = TextAnchor.UpperLeft;
    }

    public class Button : UIBehaviour
    {
        public bool interactable = true;

        public class ButtonClickedEvent : UnityEvent
        {
        }

        private ButtonClickedEvent _onClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return _onClick; }
        }
    }

    public class ScrollRect : UIBehaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        private ScrollRectEvent _onValueChanged = new ScrollRectEvent();
        private float _horizontalNormalizedPosition;
        private float _verticalNormalizedPosition = 1f;

        public RectTransform content;
        public Vector2 velocity;

        public ScrollRectEvent onValueChanged
        {
            get { return _onValueChanged; }
        }

        // A change of position is reported through onValueChanged, as the engine does.
        public float horizontalNormalizedPosition
        {
            get { return _horizontalNormalizedPosition; }
            set { SetPosition(value, _verticalNormalizedPosition); }
        }

        public float verticalNormalizedPosition
        {
            get { return _verticalNormalizedPosition; }
            set { SetPosition(_horizontalNormalizedPosition, value); }
        }

        private void SetPosition(float horizontalPosition, float verticalPosition)
        {
            _horizontalNormalizedPosition = horizontalPosition;
            _verticalNormalizedPosition = verticalPosition;
            _onValueChanged.Invoke(new Vector2(horizontalPosition, verticalPosition));
        }

        public void StopMovement()
        {
            velocity = Vector2.zero;
        }

        /// <summary>
        /// Empty here; Unity's ScrollRect records the start of a drag and moves the content while
        /// dragging, so calling these scrolls nothing.
        /// </summary>
        public virtual void OnBeginDrag(PointerEventData eventData)
        {
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
        }
    }

    public class GridLayoutGroup : UIBehaviour
    {
        public Vector2 spacing;
    }
}
