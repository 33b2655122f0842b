/*
 * Logs analytics events as one debug line each, and turns dictionaries and lists into indented
 * JSON text. initialize only raises OnInitializedEvent.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;

/// <summary>
/// Analytics front: events are written to the program's log.
/// </summary>
public static class Metrics
{
	public static event Action OnInitializedEvent;

	public static void initialize()
	{
		if (OnInitializedEvent != null)
		{
			OnInitializedEvent();
		}
	}

	public static void track_event(MetricEventData event_data)
	{
		// A notification event gives the path "Notifications/Opened", and the line ends with the
		// event name after a slash; an empty or null sub-category leaves just the category.
		string category = string.IsNullOrEmpty(event_data.SubCategory) ? event_data.Category : event_data.Category + "/" + event_data.SubCategory;
		Debug.Log("Metric " + category + "/" + event_data.EventName + " " + JSONUtility.encode_json(event_data.Values));
	}

	/// <summary>
	/// JSON with one member or element a line, nested levels indented by a tab after indent.
	/// </summary>
	public static string object_to_formatted_json_string(object value, string indent)
	{
		string inner = indent + "\t";
		StringBuilder builder = new StringBuilder();
		if (value is IDictionary)
		{
			builder.Append("{");
			string separator = "\n";
			foreach (DictionaryEntry entry in (IDictionary)value)
			{
				builder.Append(separator + inner + JSONUtility.encode_json(entry.Key.ToString()) + ": " + object_to_formatted_json_string(entry.Value, inner));
				// From the second entry on, each entry is preceded by a comma and a newline, so no
				// trailing comma appears.
				separator = ",\n";
			}
			builder.Append("\n" + indent + "}");
		}
		else if (value is IList)
		{
			builder.Append("[");
			string separator = "\n";
			foreach (object element in (IList)value)
			{
				builder.Append(separator + inner + object_to_formatted_json_string(element, inner));
				separator = ",\n";
			}
			builder.Append("\n" + indent + "]");
		}
		else
		{
			// Scalars go through encode_json; if that yields null, the value's ToString text is
			// encoded as a string instead.
			builder.Append(JSONUtility.encode_json(value) ?? JSONUtility.encode_json(value.ToString()));
		}
		return builder.ToString();
	}
}
