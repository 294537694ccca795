// Stand-in for Unity's UnityEngine.UI (Selectable, Button, Text, Image, Slider, GridLayoutGroup,
// ScrollRect), written for this project from its callers; no maker's code. Nothing is drawn.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    // A click on the button (see Host.Click) invokes onClick while it is interactable.
    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (interactable)
            {
                onClick.Invoke();
            }
        }
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        [System.NonSerialized]
        private Sprite m_OverrideSprite;

        // Reads back the sprite when no override is set, as in Unity.
        public Sprite overrideSprite
        {
            get { return m_OverrideSprite != null ? m_OverrideSprite : sprite; }
            set { m_OverrideSprite = value; }
        }

        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }

        // Sizes the rect to the shown sprite's size in pixels.
        public void SetNativeSize()
        {
            Sprite shown = overrideSprite;
            if (shown != null)
            {
                rectTransform.sizeDelta = shown.rect.size;
            }
        }
    }

    public class Slider : Selectable
    {
        [SerializeField]
        private float m_Value;

        public float value
        {
            get { return m_Value; }
            set { m_Value = Mathf.Clamp01(value); }
        }
    }

    // Holds the layout settings only; children are not arranged.
    public class GridLayoutGroup : MonoBehaviour
    {
        public enum Corner { UpperLeft }
        public enum Axis { Horizontal }
        public enum Constraint { FixedColumnCount = 1 }

        public Vector2 cellSize = new Vector2(100, 100);
        public Corner startCorner;
        public Axis startAxis;
        public TextAnchor childAlignment;
        public Constraint constraint;
        public int constraintCount = 2;
    }

    // A drag on the scroll view moves its content by the pointer's delta.
    public class ScrollRect : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform content;

        public virtual void OnBeginDrag(PointerEventData eventData) { }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (content != null)
            {
                content.anchoredPosition = content.anchoredPosition + eventData.delta;
            }
        }

        public virtual void OnEndDrag(PointerEventData eventData) { }
    }
}
