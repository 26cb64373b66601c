using UnityEngine;

public static class StringExtensions {
	/// <summary>
	/// To the formatted string.
	/// </summary>
	/// <param name="arr">Arr.</param>
	/// <param name="delimiter">Delimiter.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public static string ToFormattedString<T>(this T[] arr, string delimiter) {
		System.Text.StringBuilder builder = new System.Text.StringBuilder();
		// All but the last element get a trailing delimiter: {1,2,3} with ", " gives "1, 2, 3".
		for (int n = 0; n < arr.Length - 1; ++n)
		{
			builder.Append(arr[n].ToString() + delimiter);
		}
		
		// An empty array throws here.
		builder.Append(arr[arr.Length - 1]);
		
		return builder.ToString();
	}
}
