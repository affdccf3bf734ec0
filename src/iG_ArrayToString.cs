/*
 * Joins integers or strings with ", " for display, for example {1, 2, 3} becomes "1, 2, 3". The
 * List overloads copy to an array and reuse the array versions.
 */
using UnityEngine;

using System.Collections.Generic;

public class iG_ArrayToString {

	// -------------------------------------
	// 轉換array to String
	// -------------------------------------
	public static string toString(int[] arr)
	{
		// An empty array yields an empty string.
		string result = string.Empty;
		for(int i = 0,j = arr.Length;i<j;i +=1)
		{
			result += arr[i];
			// The separator is added after every element except the last.
			if(i < j-1)
			{
				result += ", ";
			}
		}
		return result;
	}
	public static string toString(List<int> arr)
	{
		return toString(arr.ToArray());
	}
	public static string toString(string[] arr)
	{
		return string.Join(", ", arr);
	}
	public static string toString(List<string> arr)
	{
		return toString(arr.ToArray());
	}
}
