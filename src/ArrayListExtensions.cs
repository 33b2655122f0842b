/*
 * Copies an untyped ArrayList into a typed List<T>, keeping the original order.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public static class ArrayListExtensions
{
	public static List<T> ToList<T>(this ArrayList arrayList)
	{
		List<T> list = new List<T>(arrayList.Count);
		// Each element is cast to T; an element of another type throws InvalidCastException.
		foreach (T element in arrayList)
		{
			list.Add(element);
		}
		return list;
	}
}
