/*
 * Event trigger that, after its own drag handling, re-sends each drag event to every other object
 * under the pointer, so objects beneath the dragged one also receive it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class JEventListener : EventTrigger
{
    private List<RaycastResult> result;

    public override void OnDrag(PointerEventData eventData)
    {
        base.OnDrag(eventData);
        PassEvent(eventData, ExecuteEvents.dragHandler);
    }

    //自定义事件转发，将当前事件投射到目标物体的下一层对象上面，应用于拖拽传给scrollview背后的button;  
    void PassEvent<T>(PointerEventData eventData, ExecuteEvents.EventFunction<T> functor) where T : IEventSystemHandler
    {
        // The hit list is created once and reused, and it is cleared before every raycast.
        if (result == null)
        { result = new List<RaycastResult>(); }
        result.Clear();

        EventSystem.current.RaycastAll(eventData, result);

        //定义一个参照物（也可以自定义，这里是用伪射线射出的第一个gameObejct）  
        var secondaryTarget = eventData.pointerCurrentRaycast.gameObject;
        for (int i = 0; i < result.Count; i++)
        {
            // Forward drag related events to other event handers
            var go = result[i].gameObject;
            // The event goes to each other hit; Execute does nothing on objects without a matching
            // handler.
            if (go != secondaryTarget)
            {
                ExecuteEvents.Execute(go, eventData, functor);
            }
        }
    }
}
