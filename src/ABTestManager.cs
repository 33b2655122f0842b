using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public class ABTestManager : Singleton<ABTestManager>
{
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
		// A null set counts as every event enabled.
		return m_disabled_event_names == null || !m_disabled_event_names.Contains(event_name);
	}

	public void set_user_id(string user_id)
	{
	}

	/// <summary>
	/// Adds first-run version, current version and platform to the given attributes, creating the
	/// dictionary if null.
	/// </summary>
	private Dictionary<string, object> setup_core_user_attributes(Dictionary<string, object> attributes)
	{
		if (attributes == null)
		{
			attributes = new Dictionary<string, object>();
		}
		// The first-run version is written only once, so later updates keep reporting the version
		// the player started on.
		if (!PlayerPrefs.HasKey("CT.Leanplum.FirstRunVersion"))
		{
			PlayerPrefs.SetFloat("CT.Leanplum.FirstRunVersion", AppInfo.Instance.Version);
			PlayerPrefs.Save();
		}
		attributes["first_run_version"] = PlayerPrefs.GetFloat("CT.Leanplum.FirstRunVersion");
		attributes["current_version"] = AppInfo.Instance.Version;
		attributes["platform"] = get_platform_attribute();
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
		// Editor runs always report Standalone, whatever the build target.
		if (Application.isEditor)
		{
			return "Standalone";
		}
		// Android is split by store. Other platforms report their enum name.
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
	/// Splits all variables into JSON object strings, each no longer than character_limit, so each
	/// chunk fits in one analytics event.
	/// </summary>
	public static List<string> get_all_variables_as_json(int character_limit)
	{
		List<ABVariableData> all_ab_variable_data = get_all_ab_variable_data();
		List<string> list = new List<string>();
		StringBuilder stringBuilder = new StringBuilder();
		foreach (ABVariableData item in all_ab_variable_data)
		{
			string arg = JSONUtility.encode_json(item.LeanplumName);
			string arg2 = JSONUtility.encode_json(item.LeanplumValue);
			string text = $"{arg}:{arg2}";
			// The extra 3 reserves room for the separating comma and the two braces. For example,
			// "\"a\":1" is 7 chars, so it costs 10, and a limit of 10 fits exactly one such pair.
			int num = text.Length + 3;
			// A pair that cannot fit even in an empty chunk is dropped, not split.
			if (num <= character_limit)
			{
				// Close the current chunk before it would overflow and start a fresh one with this
				// pair.
				if (stringBuilder.Length + num > character_limit)
				{
					if (stringBuilder.Length > 0)
					{
						// Remove the trailing comma left by the last Append.
						stringBuilder.Length--;
					}
					list.Add("{" + stringBuilder.ToString() + "}");
					stringBuilder.Length = 0;
				}
				stringBuilder.Append(text);
				stringBuilder.Append(",");
			}
		}
		// Flush the last partial chunk. An empty variable list yields an empty list, not "{}".
		if (stringBuilder.Length > 0)
		{
			stringBuilder.Length--;
			list.Add("{" + stringBuilder.ToString() + "}");
		}
		return list;
	}

	/// <summary>
	/// Reads every ABVariable-like static field of ABVariables by reflection. LeanplumValue comes
	/// from the wrapped m_internal_variable's Value, and LocalValue from the wrapper's own Value.
	/// </summary>
	public static List<ABVariableData> get_all_ab_variable_data()
	{
		List<ABVariableData> list = new List<ABVariableData>();
		try
		{
			FieldInfo[] fields = typeof(ABVariables).GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
			foreach (FieldInfo fieldInfo in fields)
			{
				// Only ABVariable<T> subclasses and the four array wrappers count. Other static
				// fields are skipped.
				if (!is_assignable_to_generic_type(fieldInfo.FieldType, typeof(ABVariable<>)) && fieldInfo.FieldType != typeof(ABVariableArrayInt) && fieldInfo.FieldType != typeof(ABVariableArrayFloat) && fieldInfo.FieldType != typeof(ABVariableArrayBool) && fieldInfo.FieldType != typeof(ABVariableArrayString))
				{
					continue;
				}
				object value = fieldInfo.GetValue(null);
				// Fields missing a Name or Value property, or left null, are skipped silently.
				if (value == null || !(value.GetType().GetProperty("Name") is PropertyInfo propertyInfo) || !(value.GetType().GetProperty("Value") is PropertyInfo propertyInfo2))
				{
					continue;
				}
				object obj = null;
				MethodInfo getMethod = propertyInfo.GetGetMethod();
				if (getMethod != null)
				{
					obj = getMethod.Invoke(value, null);
				}
				if (obj == null)
				{
					continue;
				}
				getMethod = propertyInfo2.GetGetMethod();
				object obj2 = null;
				if (getMethod != null)
				{
					obj2 = getMethod.Invoke(value, null);
				}
				// m_internal_variable may be declared on a base class, so the search walks the
				// hierarchy.
				if (obj2 == null || !(get_private_field_in_hierarchy(value.GetType(), "m_internal_variable", BindingFlags.NonPublic | BindingFlags.Instance) is FieldInfo fieldInfo2) || !(fieldInfo2.FieldType.GetProperty("Value") is PropertyInfo propertyInfo3))
				{
					continue;
				}
				object value2 = fieldInfo2.GetValue(value);
				if (value2 != null)
				{
					getMethod = propertyInfo3.GetGetMethod();
					object obj3 = null;
					if (getMethod != null)
					{
						obj3 = getMethod.Invoke(value2, null);
					}
					if (obj3 != null)
					{
						ABVariableData item = new ABVariableData(obj.ToString(), fieldInfo.Name, obj3, obj2);
						list.Add(item);
					}
				}
			}
		}
		catch (Exception)
		{
		}
		return list;
	}

	public static void debug_log_variable_values()
	{
		StringBuilder stringBuilder = new StringBuilder();
		foreach (ABVariableData all_ab_variable_datum in get_all_ab_variable_data())
		{
			stringBuilder.Append(all_ab_variable_datum.LocalName + " = " + all_ab_variable_datum.LeanplumName + ": " + Metrics.object_to_formatted_json_string(all_ab_variable_datum.LocalValue, string.Empty) + "\n");
		}
	}

	/// <summary>
	/// Type.GetField does not return private fields declared on base types, so each base type is
	/// checked in turn. Returns null if no type declares the field.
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
	/// Matches when given_type, one of its interfaces, or any base type is a construction of the
	/// open generic_type. For example, ABVariableInt matches ABVariable&lt;&gt;.
	/// </summary>
	public static bool is_assignable_to_generic_type(Type given_type, Type generic_type)
	{
		Type[] interfaces = given_type.GetInterfaces();
		Type[] array = interfaces;
		foreach (Type type in array)
		{
			if (type.IsGenericType && type.GetGenericTypeDefinition() == generic_type)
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

	/// <summary>
	/// The limit of 1400 caps the size of each Variables chunk sent as one ABTest event.
	/// </summary>
	private void metrics_on_initialized_listener()
	{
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

	/// <summary>
	/// The list is comma-separated. Empty entries such as the middle of "a,,b" are ignored. Names
	/// are only ever added, never removed, during a session.
	/// </summary>
	private void check_for_disabled_events()
	{
		string value = ABVariables.LEANPLUM_DISABLED_EVENTS.Value;
		if (string.IsNullOrEmpty(value))
		{
			return;
		}
		char[] separator = new char[1]
		{
			','
		};
		string[] array = value.Split(separator);
		foreach (string text in array)
		{
			if (!string.IsNullOrEmpty(text))
			{
				m_disabled_event_names.Add(text);
			}
		}
	}

	private void set_leanplum_sdk()
	{
	}
}
