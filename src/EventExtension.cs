/*
 * Raises an EventHandler only when it has subscribers; the handler arrives as a parameter, so the
 * check and the call see the same reference.
 */
using System;

public static class EventExtension
{
    public static void SafeInvoke(this EventHandler handler, object sender, EventArgs e)
    {
        if (handler != null)
        {
            handler(sender, e);
        }
    }

    public static void SafeInvoke<T>(this EventHandler<T> handler, object sender, T e) where T : EventArgs
    {
        if (handler != null)
        {
            handler(sender, e);
        }
    }
}
