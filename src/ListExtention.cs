/*
 * Random, first and last element access for any IList; each method indexes directly, so an empty
 * list gets an out-of-range index.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ListExtention
{
    public static T RandomItem<T>(this IList<T> list)
    {
        return list[Random.Range(0, list.Count)];
    }

    public static T FirstItem<T>(this IList<T> list)
    {
        return list[0];
    }

	public static T LastItem<T>(this IList<T> list)
	{
		return list[list.Count - 1];
	}
}
