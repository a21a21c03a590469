/*
 * Shuffles a list in place with Fisher–Yates, swapping each position from the end with a random
 * one at or before it, using one shared System.Random.
 */
using System;
using System.Collections.Generic;

public static class ListExtension
{
    private static System.Random rng = new System.Random();

    public static void Shuffle<T>(this IList<T> list)
    {
        int n = list.Count;

        while (n > 1)
        {
            n--;

            int k = rng.Next(n + 1);

            T value = list[k];

            list[k] = list[n];
            list[n] = value;
        }
    }
}
