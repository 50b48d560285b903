/*
 * Records screen-space mouse positions for drags on this object: the press point on mouse down,
 * then the latest point on each drag callback.
 */
using UnityEngine;

public class PlayerDragControl : MonoBehaviour
{
    public Vector3 _firstTouchedPos;
    public Vector3 _currentPos;
    public void OnMouseDown()
    {
        Debug.Log("on mouse down");
        _firstTouchedPos = Input.mousePosition;
    }
    public void OnMouseDrag()
    {
        _currentPos = Input.mousePosition;
        Debug.Log("on mouse drag" + Input.mousePosition);
    }
    public void OnMouseUp()
    {
        Debug.Log("on mouse up");
    }
}
