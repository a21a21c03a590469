using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Base of the on-screen sticks: a handle moved inside a round background. InputVector has length
/// at most 1; handleLimit scales how far the handle is drawn from the centre.
/// </summary>
public abstract class Joystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    [Header("Components")]
    [SerializeField] protected RectTransform background;
    [SerializeField] protected RectTransform handle;

    [Header("Options")]
    [SerializeField] [Range(0f, 2f)] protected float handleLimit = 1f;

    protected Vector2 inputVector = Vector2.zero;

    public Vector2 InputVector => inputVector;

    public abstract void OnDrag(PointerEventData eventData);

    public abstract void OnPointerDown(PointerEventData eventData);

    public abstract void OnPointerUp(PointerEventData eventData);

    public virtual void Reset()
    {
        inputVector = Vector2.zero;
    }

    /// <summary>
    /// An inactive stick takes no touches; the reset also drops the current input.
    /// </summary>
    public virtual void SetActive(bool isActive, bool isNeedReset = false)
    {
        if (isNeedReset)
        {
            Reset();
        }

        enabled = isActive;
    }

    public void SetVisible(bool isVisible)
    {
        gameObject.SetActive(isVisible);
    }
}
