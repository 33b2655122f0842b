/*
 * Gathers the remotely tuned variables declared on ABVariables, reports them to metrics, and keeps
 * a list of event names that have been switched off. get_all_ab_variable_data uses reflection to
 * read each variable's name, its local Value and the Value of its inner m_internal_variable
 * object. get_all_variables_as_json packs those pairs into size-limited JSON chunks, and
 * metrics_on_initialized_listener sends one tracking event per chunk. check_for_disabled_events
 * fills m_disabled_event_names from a comma-separated variable, and is_event_enabled reads that
 * set. setup_core_user_attributes adds the first-run version, current version and platform to an
 * attribute map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public class ABTestManager : Singleton<ABTestManager>
{
	/// <summary>
	/// One row of the variable report: LeanplumName is the variable's own Name, LocalName is the
	/// ABVariables field name, LeanplumValue comes from the inner m_internal_variable's Value, and
	/// LocalValue comes from the variable's Value.
	/// </summary>
	public class ABVariableData
	{
		public string LeanplumName = string.Empty;

		public string LocalName = string.Empty;

		public object LeanplumValue;

		public object LocalValue;

		public ABVariableData(string leanplum_name, string local_name, object leanplum_value, object local_value)
		{
			LeanplumName = leanplum_name;
			LocalName = local_name;
			LeanplumValue = leanplum_value;
			LocalValue = local_value;
		}
	}

	private const string FIRST_RUN_VERSION_ATTRIBUTE_SAVE_KEY = "CT.Leanplum.FirstRunVersion";

	private const string FIRST_RUN_VERSION_ATTRIBUTE_KEY = "first_run_version";

	private const string CURRENT_VERSION_ATTRIBUTE_KEY = "current_version";

	private const string PLATFORM_ATTRIBUTE_KEY = "platform";

	/// <summary>
	/// Filled by check_for_disabled_events. Entries are only ever added, so a name stays disabled
	/// for the life of this instance.
	/// </summary>
	private HashSet<string> m_disabled_event_names = new HashSet<string>();

	public bool Initialized
	{
		get;
		private set;
	}

	public static event Action OnDownloadsFinished;

	public ABTestManager()
	{
		set_leanplum_sdk();
	}

	public void advance_to_state(string state_name)
	{
		if (Initialized)
		{
		}
	}

	public void advance_to_state(string state_name, Dictionary<string, object> parameters)
	{
		if (Initialized)
		{
		}
	}

	public void advance_to_state(string state_name, string info)
	{
		if (Initialized)
		{
		}
	}

	public void advance_to_state(string state_name, string info, Dictionary<string, object> parameters)
	{
		if (Initialized)
		{
		}
	}

	public void begin_pause_state()
	{
		if (Initialized)
		{
		}
	}

	public void set_network_timeout(int start_timeout_seconds, int download_timeout_seconds)
	{
	}

	public void end_pause_state()
	{
		if (Initialized)
		{
		}
	}

	public bool is_event_enabled(string event_name)
	{
		// An event is enabled unless its exact name is in the set; the default string comparison
		// is case-sensitive.
		return m_disabled_event_names == null || !m_disabled_event_names.Contains(event_name);
	}

	public void set_user_id(string user_id)
	{
	}

	private Dictionary<string, object> setup_core_user_attributes(Dictionary<string, object> attributes)
	{
		if (attributes == null)
		{
			attributes = new Dictionary<string, object>();
		}
		// The version is written only on the first run, so after an upgrade first_run_version and
		// current_version differ. It is stored with SetFloat and read back with GetFloat.
		if (!PlayerPrefs.HasKey(FIRST_RUN_VERSION_ATTRIBUTE_SAVE_KEY))
		{
			PlayerPrefs.SetFloat(FIRST_RUN_VERSION_ATTRIBUTE_SAVE_KEY, AppInfo.Instance.Version);
			PlayerPrefs.Save();
		}
		attributes[FIRST_RUN_VERSION_ATTRIBUTE_KEY] = PlayerPrefs.GetFloat(FIRST_RUN_VERSION_ATTRIBUTE_SAVE_KEY);
		attributes[CURRENT_VERSION_ATTRIBUTE_KEY] = AppInfo.Instance.Version;
		attributes[PLATFORM_ATTRIBUTE_KEY] = get_platform_attribute();
		return attributes;
	}

	public void set_user_attributes(Dictionary<string, object> attributes)
	{
		if (Initialized)
		{
		}
	}

	private string get_platform_attribute()
	{
		// Editor runs report "Standalone" whatever the build target. Android is split into Amazon
		// and GooglePlay, and other platforms use their enum name.
		if (Application.isEditor)
		{
			return "Standalone";
		}
		if (Platforms.platform != Platform.Android)
		{
			return Platforms.platform.ToString();
		}
		if (Platforms.IsAmazon)
		{
			return "Amazon";
		}
		return "GooglePlay";
	}

	/// <summary>
	/// Each pair costs its length plus 3, which covers the braces and a comma. A pair whose cost
	/// exceeds character_limit is skipped. Otherwise the chunk is flushed when adding the pair
	/// would pass the limit. Example with limit 20 and pairs "a":1 (length 5, cost 8): the builder
	/// grows to 6, then 12, then 18; the fourth pair gives 18+8=26, so the chunk is flushed, and
	/// its length is 17-1+2=19. An empty variable list yields an empty list.
	/// </summary>
	public static List<string> get_all_variables_as_json(int character_limit)
	{
		List<ABVariableData> all_ab_variable_data = get_all_ab_variable_data();
		List<string> chunks = new List<string>();
		StringBuilder stringBuilder = new StringBuilder();
		foreach (ABVariableData item in all_ab_variable_data)
		{
			string name_json = JSONUtility.encode_json(item.LeanplumName);
			string value_json = JSONUtility.encode_json(item.LeanplumValue);
			string pair = $"{name_json}:{value_json}";
			int pair_cost = pair.Length + 3;
			if (pair_cost <= character_limit)
			{
				if (stringBuilder.Length + pair_cost > character_limit)
				{
					if (stringBuilder.Length > 0)
					{
						// Removes the trailing comma before wrapping the pairs in braces.
						stringBuilder.Length--;
					}
					chunks.Add("{" + stringBuilder.ToString() + "}");
					stringBuilder.Length = 0;
				}
				stringBuilder.Append(pair);
				stringBuilder.Append(",");
			}
		}
		// Flushes the last partial chunk and drops its trailing comma.
		if (stringBuilder.Length > 0)
		{
			stringBuilder.Length--;
			chunks.Add("{" + stringBuilder.ToString() + "}");
		}
		return chunks;
	}

	/// <summary>
	/// Scans every static field of ABVariables whose type derives from ABVariable&lt;&gt; or is one
	/// of the four array types. Name and Value are read by reflection because the types share no
	/// common base. A field is skipped if it is null, lacks Name or Value, has a null name or local
	/// value, has no m_internal_variable field with a Value property, or has a null inner value. An
	/// exception ends the scan, and the list gathered so far is returned.
	/// </summary>
	public static List<ABVariableData> get_all_ab_variable_data()
	{
		List<ABVariableData> variable_data = new List<ABVariableData>();
		try
		{
			FieldInfo[] fields = typeof(ABVariables).GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
			foreach (FieldInfo fieldInfo in fields)
			{
				if (!is_assignable_to_generic_type(fieldInfo.FieldType, typeof(ABVariable<>)) && fieldInfo.FieldType != typeof(ABVariableArrayInt) && fieldInfo.FieldType != typeof(ABVariableArrayFloat) && fieldInfo.FieldType != typeof(ABVariableArrayBool) && fieldInfo.FieldType != typeof(ABVariableArrayString))
				{
					continue;
				}
				object variable = fieldInfo.GetValue(null);
				if (variable == null || !(variable.GetType().GetProperty("Name") is PropertyInfo name_property) || !(variable.GetType().GetProperty("Value") is PropertyInfo value_property))
				{
					continue;
				}
				object name = null;
				MethodInfo getMethod = name_property.GetGetMethod();
				if (getMethod != null)
				{
					name = getMethod.Invoke(variable, null);
				}
				if (name == null)
				{
					continue;
				}
				getMethod = value_property.GetGetMethod();
				object local_value = null;
				if (getMethod != null)
				{
					local_value = getMethod.Invoke(variable, null);
				}
				if (local_value == null || !(get_private_field_in_hierarchy(variable.GetType(), "m_internal_variable", BindingFlags.NonPublic | BindingFlags.Instance) is FieldInfo internal_field) || !(internal_field.FieldType.GetProperty("Value") is PropertyInfo internal_value_property))
				{
					continue;
				}
				object internal_variable = internal_field.GetValue(variable);
				if (internal_variable != null)
				{
					getMethod = internal_value_property.GetGetMethod();
					object leanplum_value = null;
					if (getMethod != null)
					{
						leanplum_value = getMethod.Invoke(internal_variable, null);
					}
					if (leanplum_value != null)
					{
						ABVariableData item = new ABVariableData(name.ToString(), fieldInfo.Name, leanplum_value, local_value);
						variable_data.Add(item);
					}
				}
			}
		}
		catch (Exception)
		{
		}
		return variable_data;
	}

	public static void debug_log_variable_values()
	{
		StringBuilder stringBuilder = new StringBuilder();
		foreach (ABVariableData variable_data in get_all_ab_variable_data())
		{
			stringBuilder.Append(variable_data.LocalName + " = " + variable_data.LeanplumName + ": " + Metrics.object_to_formatted_json_string(variable_data.LocalValue, string.Empty) + "\n");
		}
	}

	/// <summary>
	/// Climbs the BaseType chain because GetField does not return private fields declared on base
	/// classes. It returns null when no type in the chain declares field_name.
	/// </summary>
	public static FieldInfo get_private_field_in_hierarchy(Type type, string field_name, BindingFlags flags)
	{
		FieldInfo fieldInfo = null;
		while (type != null)
		{
			fieldInfo = type.GetField(field_name, flags | BindingFlags.NonPublic);
			if (fieldInfo != null)
			{
				return fieldInfo;
			}
			type = type.BaseType;
		}
		return fieldInfo;
	}

	/// <summary>
	/// Checks implemented interfaces, then the type itself, then recurses into the base type.
	/// Example: ABVariableInt is not generic, but its base ABVariable&lt;int&gt; has the definition
	/// ABVariable&lt;&gt;, so the result is true.
	/// </summary>
	public static bool is_assignable_to_generic_type(Type given_type, Type generic_type)
	{
		Type[] interfaces = given_type.GetInterfaces();
		foreach (Type interface_type in interfaces)
		{
			if (interface_type.IsGenericType && interface_type.GetGenericTypeDefinition() == generic_type)
			{
				return true;
			}
		}
		if (given_type.IsGenericType && given_type.GetGenericTypeDefinition() == generic_type)
		{
			return true;
		}
		Type baseType = given_type.BaseType;
		if (baseType == null)
		{
			return false;
		}
		return is_assignable_to_generic_type(baseType, generic_type);
	}

	private void on_started_listener(bool success)
	{
	}

	private void metrics_on_initialized_listener()
	{
		// Each chunk of at most 1400 characters becomes its own "Variables" event in the "ABTest"
		// category.
		foreach (string item in get_all_variables_as_json(1400))
		{
			Dictionary<string, string> values = new Dictionary<string, string>
			{
				{
					"Variables",
					item
				}
			};
			Metrics.track_event(new MetricEventData("Variables", "ABTest", values));
		}
	}

	private void on_variables_changed_listener()
	{
		// One subscription however many changes arrive before metrics initialize, so the report is
		// sent once.
		Metrics.OnInitializedEvent -= metrics_on_initialized_listener;
		Metrics.OnInitializedEvent += metrics_on_initialized_listener;
	}

	private void on_variables_changed_and_no_downloads_pending_listener()
	{
		check_for_disabled_events();
	}

	private void check_for_disabled_events()
	{
		// Split keeps empty pieces and does not trim them. Example: "a,,b" adds "a" and "b", while
		// "a, b" adds "a" and " b".
		string disabled_events = ABVariables.LEANPLUM_DISABLED_EVENTS.Value;
		if (string.IsNullOrEmpty(disabled_events))
		{
			return;
		}
		char[] separator = new char[1]
		{
			','
		};
		string[] event_names = disabled_events.Split(separator);
		foreach (string event_name in event_names)
		{
			if (!string.IsNullOrEmpty(event_name))
			{
				m_disabled_event_names.Add(event_name);
			}
		}
	}

	private void set_leanplum_sdk()
	{
	}
}
