using UnityEngine;

/// <summary>
/// Marks where a page shows a native ad: the object's position and its rect's size.
/// </summary>
public class NativePosition : MonoBehaviour
{
    public Vector2 NativePos
    {
        get { return new Vector2(transform.position.x, transform.position.y); }
    }

    public float NativeWidth
    {
        get { return ((RectTransform)transform).sizeDelta.x; }
    }

    public float NativeHeight
    {
        get { return ((RectTransform)transform).sizeDelta.y; }
    }
}
