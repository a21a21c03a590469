/*
 * Base screen for UI panels on a CanvasGroup. Open and Close route through overridable show and
 * hide steps, which by default run the callback at once and, on close, destroy the screen's
 * GameObject. SetVisible sets alpha and interactivity together from the group cached in Awake.
 */
using UnityEngine;

public interface IScreenView
{
    void Open(System.Action screenOpenedAction = null);
    void Close(System.Action screenClosedAction = null);
    void SetVisible(bool isVisible);
}

[RequireComponent(typeof(CanvasGroup))]
public class ScreenView : MonoBehaviour, IScreenView
{
    CanvasGroup mainCanvasGroup;

    protected virtual void Awake()
    {
        mainCanvasGroup = GetComponent<CanvasGroup>();
    }

    public virtual void Open(System.Action screenOpenedAction = null)
    {
        BeginShowingActions(screenOpenedAction);
    }

    public virtual void Close(System.Action screenClosedAction = null)
    {
        BeginHidingActions(screenClosedAction);
    }

    public virtual void SetVisible(bool isVisible)
    {
        mainCanvasGroup.alpha = isVisible ? 1 : 0;
        mainCanvasGroup.interactable = isVisible;
    }

    protected virtual void BeginShowingActions(System.Action screenOpenedAction)
    {
        screenOpenedAction?.Invoke();
    }

    protected virtual void BeginHidingActions(System.Action screenClosedActionn)
    {
        // Unity defers Destroy until the end of the frame, so the callback after it still runs on
        // a live object.
        Destroy(gameObject);
        screenClosedActionn?.Invoke();
    }
}
