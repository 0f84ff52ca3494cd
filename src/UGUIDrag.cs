using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Reports pointer-down, drag and release on a UI element. Each event passes this element's
/// RectTransform and the pointer position in its parent's space; while dragging, the element
/// follows the pointer. Event_DragEnd is raised once per touch when the pointer is released,
/// whether or not it was dragged, so a tap ends too.
/// </summary>
public class UGUIDrag : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public event ED_2Param<RectTransform, Vector2> Event_PointerDown;
    public event ED_2Param<RectTransform, Vector2> Event_Draging;
    public event ED_2Param<RectTransform, Vector2> Event_DragEnd;

    public void OnPointerDown(PointerEventData eventData)
    {
        Vector2 pos = GetLocalPosition(eventData);
        if (Event_PointerDown != null)
        {
            Event_PointerDown(transform as RectTransform, pos);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        RectTransform rect = transform as RectTransform;
        Vector2 pos = GetLocalPosition(eventData);
        rect.anchoredPosition = pos;
        if (Event_Draging != null)
        {
            Event_Draging(rect, pos);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Vector2 pos = GetLocalPosition(eventData);
        if (Event_DragEnd != null)
        {
            Event_DragEnd(transform as RectTransform, pos);
        }
    }

    /// <summary>
    /// The pointer's screen position in the parent's local space.
    /// </summary>
    private Vector2 GetLocalPosition(PointerEventData eventData)
    {
        Vector2 pos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(transform.parent as RectTransform,
            eventData.position, eventData.pressEventCamera, out pos);
        return pos;
    }
}
