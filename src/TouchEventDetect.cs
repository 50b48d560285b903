using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Logs pointer presses and releases over this object, as sent by Unity's EventSystem.
/// </summary>
public class TouchEventDetect : EventTrigger, IPointerDownHandler
{
    public override void OnPointerDown(PointerEventData data)
    {
        Debug.Log("OnPointerDown");
    }

    /// <summary>
    /// Unity sends this release to the object that received the matching press.
    /// </summary>
    public override void OnPointerUp(PointerEventData data)
    {
        Debug.Log("OnPointerUp");
    }

}
