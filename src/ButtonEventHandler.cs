/*
 * Turns press and release calls into button events. SetState(Down) starts a 0.4-second hold timer,
 * and its expiry raises HoldBegin. SetState(Up) stops the timer and raises Click if it had not run
 * out, or HoldEnd if the hold had begun, then returns to idle. Events go out through OnButtonEvent
 * with this handler as sender.
 */
using System;
using System.Collections;
using UnityEngine;

public class ButtonEventHandler : MonoBehaviour
{
    public enum State
    {
        Down = 0,
        Up = 1,
    }

    private enum ClickState
    {
        None,
        BeginTouch,
        Hold,
        EndTouch
    }

    private const float TimeToPress = 0.4f;

    private ClickState currentClickState;
    private IEnumerator timer;

    public event EventHandler<ButtonEventArgs> OnButtonEvent;

    /// <summary>
    /// Resetting to idle means a press cut short by disabling raises neither Click nor HoldEnd on a
    /// later Up.
    /// </summary>
    private void OnDisable()
    {
        currentClickState = ClickState.None;
    }

    public void SetState(State state)
    {
        // Calls are dropped while the GameObject is inactive, because a coroutine cannot start
        // there.
        if (!gameObject.activeSelf)
        {
            return;
        }

        switch (state)
        {
            case State.Down:
                SetClickState(ClickState.BeginTouch);
                break;
            case State.Up:
                SetClickState(ClickState.EndTouch);
                break;

            default:
                break;
        }
    }

    private void SetClickState(ClickState clickState)
    {
        // Repeating the current state does nothing, so a second Down before release or hold starts
        // no extra timer.
        if (currentClickState != clickState)
        {
            switch (clickState)
            {
                case ClickState.BeginTouch:
                    timer = StartHoldTimer();
                    StartCoroutine(timer);
                    break;

                case ClickState.Hold:
                    var buttonEventArgsHold = new ButtonEventArgs(ButtonEventArgs.EventType.HoldBegin);
                    OnButtonEvent?.Invoke(this, buttonEventArgsHold);
                    break;

                case ClickState.EndTouch:
                    StopCoroutine(timer);
                    timer = null;

                    if (currentClickState == ClickState.BeginTouch)
                    {
                        var buttonEventArgsClick = new ButtonEventArgs(ButtonEventArgs.EventType.Click);
                        OnButtonEvent?.Invoke(this, buttonEventArgsClick);
                    }
                    else if (currentClickState == ClickState.Hold)
                    {
                        var buttonEventArgsHoldEnd = new ButtonEventArgs(ButtonEventArgs.EventType.HoldEnd);
                        OnButtonEvent?.Invoke(this, buttonEventArgsHoldEnd);
                    }

                    // EndTouch is stored as None, so the next Down always begins a fresh touch.
                    clickState = ClickState.None;
                    break;
            }

            currentClickState = clickState;
        }
    }

    private IEnumerator StartHoldTimer()
    {
        yield return new WaitForSeconds(TimeToPress);
        SetClickState(ClickState.Hold);
    }
}
