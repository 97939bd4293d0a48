/*
 * Handles dragging of a piece that snaps to a target. OnBeginDrag records the start position and
 * whether this drag counts, OnDrag moves the piece to the pointer, and OnEndDrag either snaps it
 * and fires onItemPlaced or returns it. isDragable is read only at drag start, so clearing it
 * mid-drag does not stop the current drag.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// A draggable tent part: dropped on its target it snaps there, stops dragging and reports it
/// through onItemPlaced; dropped elsewhere it goes back.
/// </summary>
public class OtherBasicEffects : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public bool isDragable = true;
    public Transform target;
    public float snapDistance = 50;
    public UnityEvent onItemPlaced = new UnityEvent();

    Vector3 startPosition;
    bool dragging;

    public void Effect_EnableDragableItem(bool enable)
    {
        isDragable = enable;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        dragging = isDragable;
        startPosition = transform.position;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (dragging)
        {
            transform.position = eventData.position;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!dragging)
        {
            return;
        }
        dragging = false;
        // With the default 50, a drop 30 units from the target snaps and a drop 60 away goes back.
        // A placed piece stays fixed until Effect_EnableDragableItem(true).
        if (Vector3.Distance(transform.position, target.position) > snapDistance)
        {
            transform.position = startPosition;
            return;
        }
        transform.position = target.position;
        isDragable = false;
        onItemPlaced.Invoke();
    }
}
