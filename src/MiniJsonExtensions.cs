using System.Collections;
using System.Collections.Generic;

/// <summary>
/// JSON shortcuts over JSONUtility.
/// </summary>
public static class MiniJsonExtensions
{
	public static bool is_numeric_type(object value)
	{
		return value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint
			|| value is long || value is ulong || value is float || value is double;
	}

	public static string to_json(this Dictionary<string, object> dictionary)
	{
		return JSONUtility.encode_json(dictionary);
	}

	/// <summary>
	/// Null when the text is not a JSON object.
	/// </summary>
	public static Hashtable hash_table_from_json(this string json)
	{
		return JSONUtility.decode_json(json) as Hashtable;
	}
}
