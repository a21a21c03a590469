/*
 * Presents an IList of one element type as an IList of another by wrapping it in a CastedList.
 */
using System.Collections.Generic;

public static class ListExtensions
{
	public static IList<TTo> CastList<TFrom, TTo>(this IList<TFrom> list)
	{
		return new CastedList<TTo, TFrom>(list);
	}
}
