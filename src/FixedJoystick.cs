using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Stick that stays where it is placed: input is measured from the background's centre.
/// </summary>
public class FixedJoystick : Joystick
{
    public override void OnDrag(PointerEventData eventData)
    {
        // With background width 200, a touch 50 px right of the centre gives input (0.5, 0); one 300 px
        // away is clamped to length 1.
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(background, eventData.position, eventData.pressEventCamera, out var direction))
        {
            var radius = background.sizeDelta.x / 2f;
            inputVector = direction.magnitude > radius ? direction.normalized : direction / radius;
            handle.anchoredPosition = inputVector * radius * handleLimit;
        }
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        OnDrag(eventData);
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        Reset();
    }

    public override void Reset()
    {
        base.Reset();
        handle.anchoredPosition = Vector2.zero;
    }
}
