/*
 * Picks a uniformly random array element; the integer Random.Range excludes its upper bound, so an
 * empty array throws.
 */
using UnityEngine;

public static class ArrayExtension
{
    public static T RandomItem<T>(this T[] array)
    {
        return array[Random.Range(0, array.Length)];
    }
}
