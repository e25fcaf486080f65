/*
 * Turns UI drags into a steering direction. The knob follows the pointer within a circle of half
 * the background's width. stickPos holds the unit direction of the knob from the centre, or zero
 * when the knob is released, and Plane reads it each frame.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class JoyStick : MonoBehaviour, IDragHandler, IEndDragHandler, IBeginDragHandler
{
    public Transform content;
    public RectTransform bg;
    [HideInInspector]
    public Vector2 stickPos;
    [HideInInspector]
    private float radius;
    [HideInInspector]
    public bool is_touch_exit = true;
    public void Start()
    {
        radius = bg.rect.width / 2;
        content.localPosition = Vector2.zero;
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        is_touch_exit = false;
        content.position = eventData.position;
        stickPos = content.localPosition.normalized;
    }

    public void OnDrag(PointerEventData eventData)
    {
        content.position = eventData.position;
        if (content.localPosition.magnitude > radius)
        {
            // Outside the circle the knob is pulled back onto the edge along the same direction.
            content.localPosition = content.localPosition.normalized * radius;
        }
        else
        {
            content.position = eventData.position;
        }

        // Normalizing drops the distance, so any displacement gives full deflection: a knob at
        // (30, 40) yields (0.6, 0.8) whether or not it was clamped.
        stickPos = content.localPosition.normalized;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        is_touch_exit = true;
        stickPos = Vector2.zero;
        content.localPosition = Vector2.zero;

    }
}
