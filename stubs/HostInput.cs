// Part of the stand-in player (not a Unity API), written for this project: the pointer input the
// host gives (a click, a drag) and the text `show` prints for an object.
using System;
using System.Globalization;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class Host
    {
        // Pointer down, up and click on the object's handlers (a Button's onClick and an
        // EventTrigger's entries run through them). Refused when the object is not active.
        public static bool Click(GameObject go)
        {
            if (go == null || !go.activeInHierarchy)
            {
                Console.WriteLine("click refused: " + (go == null ? "no object" : go.name + " is not active"));
                return false;
            }
            var data = new PointerEventData(EventSystem.current);
            data.position = go.transform.position;
            data.pointerCurrentRaycast = new RaycastResult { gameObject = go };
            ExecuteEvents.Execute(go, data, ExecuteEvents.pointerDownHandler);
            ExecuteEvents.Execute(go, data, ExecuteEvents.pointerUpHandler);
            ExecuteEvents.Execute(go, data, ExecuteEvents.pointerClickHandler);
            return true;
        }

        // Begin-drag, drag and end-drag on the object's handlers, the pointer moving by delta.
        public static bool Drag(GameObject go, Vector2 delta)
        {
            if (go == null || !go.activeInHierarchy)
            {
                Console.WriteLine("drag refused: " + (go == null ? "no object" : go.name + " is not active"));
                return false;
            }
            var data = new PointerEventData(EventSystem.current);
            data.position = go.transform.position;
            data.delta = delta;
            data.pointerCurrentRaycast = new RaycastResult { gameObject = go };
            ExecuteEvents.Execute(go, data, ExecuteEvents.beginDragHandler);
            data.position = data.position + delta;
            ExecuteEvents.Execute(go, data, ExecuteEvents.dragHandler);
            ExecuteEvents.Execute(go, data, ExecuteEvents.endDragHandler);
            return true;
        }

        // What `show` prints for the object, or null when it has nothing to show.
        internal static string Describe(GameObject go)
        {
            Button button = go.GetComponent<Button>();
            if (button != null)
            {
                return button.interactable ? "[button]" : "[disabled]";
            }
            Text text = go.GetComponent<Text>();
            if (text != null)
            {
                return text.text;
            }
            TextMesh mesh = go.GetComponent<TextMesh>();
            if (mesh != null)
            {
                return mesh.text;
            }
            Slider slider = go.GetComponent<Slider>();
            if (slider != null)
            {
                return slider.value.ToString("0.00", CultureInfo.InvariantCulture);
            }
            SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
            if (sprite != null && sprite.sprite != null)
            {
                return "[sprite " + sprite.sprite.name + "]";
            }
            return null;
        }
    }
}
