/*
 * Event payload that says which button interaction happened; the type is set in the constructor
 * and is read-only afterwards.
 */
using System;

public class ButtonEventArgs : EventArgs
{
    public enum EventType
    {
        None,
        Click,
        HoldBegin,
        HoldEnd,
    }

    private EventType type;

    public EventType Type
    {
        get
        {
            return type;
        }
    }

    public ButtonEventArgs(EventType type)
    {
        this.type = type;
    }
}
