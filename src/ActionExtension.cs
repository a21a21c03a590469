/*
 * Extension methods that call an Action taking zero to four arguments, but only when it is not
 * null; a null delegate makes the call do nothing.
 */
using System;

public static class ActionExtension
{
    /// <summary>
    /// The delegate arrives as a parameter, so the null check and the call use the same reference
    /// even if the caller's field changes in between.
    /// </summary>
    public static void SafeInvoke(this Action playerAction)
    {
        if (playerAction != null)
        {
            playerAction();
        }
    }

    public static void SafeInvoke<T1>(this Action<T1> action, T1 param1)
    {
        if (action != null)
        {
            action(param1);
        }
    }

    public static void SafeInvoke<T1, T2>(this Action<T1, T2> action, T1 param1, T2 param2)
    {
        if (action != null)
        {
            action(param1, param2);
        }
    }

    public static void SafeInvoke<T1, T2, T3>(this Action<T1, T2, T3> action, T1 param1, T2 param2, T3 param3)
    {
        if (action != null)
        {
            action(param1, param2, param3);
        }
    }

    public static void SafeInvoke<T1, T2, T3, T4>(this Action<T1, T2, T3, T4> action, T1 param1, T2 param2, T3 param3, T4 param4)
    {
        if (action != null)
        {
            action(param1, param2, param3, param4);
        }
    }
}
