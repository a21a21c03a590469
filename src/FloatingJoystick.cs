/*
 * Shows the joystick background where the pointer goes down, reads drags relative to that point
 * and hides the background on release or deactivation. OnPointerDown must come before OnDrag: it
 * stores the press point in screen pixels as joystickCenter and places the background at the
 * matching local point. OnDrag scales the offset into an inputVector of length at most one, and
 * HideJoystick zeroes it so no input lingers.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FloatingJoystick : Joystick
{
    private RectTransform joystickContainer;

    private Vector2 joystickCenter = Vector2.zero;
    
    void Start()
    {
	    background.gameObject.SetActive(false);
	    joystickContainer = GetComponentInParent<RectTransform>();
    }

    public override void OnDrag(PointerEventData eventData)
    {
	    var direction = eventData.position - joystickCenter;
	    var backgroundSize = background.sizeDelta;
	    // With a 200-wide background the radius is 100, so an offset of (50, 0) gives (0.5, 0) and
	    // an offset of (300, 0) is normalized to (1, 0).
	    inputVector = (direction.magnitude > backgroundSize.x / 2f)
		    ? direction.normalized
		    : direction / (backgroundSize.x / 2f);
	    handle.anchoredPosition = (inputVector * backgroundSize.x / 2f) * handleLimit;
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
	    if(RectTransformUtility.ScreenPointToLocalPointInRectangle(joystickContainer, eventData.position, eventData.pressEventCamera, out var coords))
	    {
		    background.gameObject.SetActive(true);
		    background.localPosition = coords;
		    handle.anchoredPosition = Vector2.zero;
		    joystickCenter = eventData.position;
	    }
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
	    HideJoystick();
    }

    public override void Reset()
    {
	    base.Reset();
	    background.position = Vector2.zero;
	    handle.anchoredPosition = Vector2.zero;
    }

    public override void SetActive(bool isActive, bool isNeedReset = false)
    {
	    base.SetActive(isActive, isNeedReset);
	    if (!isActive)
	    {
		    HideJoystick();
	    }
    }

    private void HideJoystick()
    {
	    background.gameObject.SetActive(false);    
	    inputVector = Vector2.zero;
    }
}
