/*
 * Null checks that also treat destroyed Unity objects as null, through UnityEngine.Object's
 * overridden Equals and != operators.
 */
using UnityEngine;

public static class ObjectExtension
{
    public static bool IsNull(this object obj)
    {
        return (obj == null || obj.Equals(null));
    }

    public static T IfNotNull<T>(this T obj) where T : UnityEngine.Object
    {

        return (obj != null) ? obj : null;
    }
}
