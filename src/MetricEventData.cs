/*
 * Holds one analytics event, its fields set only by the constructors. The three-argument
 * constructor passes an empty sub-category, which Metrics.track_event treats as none, and a null
 * values dictionary is replaced by an empty one.
 */
using System.Collections.Generic;

/// <summary>
/// One analytics event: its name, category, optional sub-category and string values.
/// </summary>
public class MetricEventData
{
	public string EventName { get; private set; }
	public string Category { get; private set; }
	public string SubCategory { get; private set; }
	public Dictionary<string, string> Values { get; private set; }

	public MetricEventData(string event_name, string category, Dictionary<string, string> values)
		: this(event_name, category, string.Empty, values)
	{
	}

	public MetricEventData(string event_name, string category, string sub_category, Dictionary<string, string> values)
	{
		EventName = event_name;
		Category = category;
		SubCategory = sub_category;
		Values = values ?? new Dictionary<string, string>();
	}
}
