/*
 * Copies a typed list, in order, into a new list of plain objects.
 */
using System.Collections.Generic;

public static class DataProviderUtil
{
	public static List<object> getDataProvier<T>(List<T> list)
	{
		List<object> res = new List<object>();
		foreach (T item in list)
		{
			res.Add(item);
		}
		return res;
	}
}
