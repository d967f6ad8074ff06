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

        public virtual void SetNativeSize()
        {
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public enum Type
        {
            Simple,
            Sliced,
            Tiled,
            Filled
        }

        public Sprite sprite;
        public float fillAmount = 1f;
        public bool preserveAspect;
        public Type type = Type.Simple;

        public override void SetNativeSize()
        {
            if (sprite != null)
            {
                rectTransform.sizeDelta = sprite.rect.size;
            }
        }
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public TextAnchor alignment = TextAnchor.UpperLeft;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        private ButtonClickedEvent _onClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return _onClick; }
            set { _onClick = value; }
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
            set { _onValueChanged = value; }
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

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
        }
    }

    public abstract class LayoutGroup : UIBehaviour
    {
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 spacing;
    }
}
