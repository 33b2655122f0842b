/*
 * Defines wrappers for tunable values: each has a Name, a DefaultValue and a Value property. The
 * generic ABVariable<T> returns DefaultValue as its Value. ABVariableInt returns DefaultValue
 * again when the base value falls outside an optional min/max. The four array classes build their
 * Value lazily with parse_values: they return DefaultValue when the raw string is empty and
 * otherwise split it on commas. They cache the result in m_value until var_value_changed_listener
 * rebuilds it. ABVariables holds the static instances that ABTestManager finds through reflection.
 */
using System;
using UnityEngine;

public abstract class ABVariable<T>
{
	public string Name
	{
		get;
		set;
	}

	public T DefaultValue
	{
		get;
		set;
	}

	/// <summary>
	/// Virtual so typed subclasses can filter the value, as ABVariableInt does with its bounds.
	/// </summary>
	public virtual T Value => DefaultValue;

	public event Action OnValueChanged;

	protected ABVariable(string name, T default_value)
	{
		Name = name;
		DefaultValue = default_value;
	}

	/// <summary>
	/// Subclasses append their bounds to this string.
	/// </summary>
	public override string ToString()
	{
		return string.Empty;
	}

	protected virtual void var_value_changed_listener()
	{
	}
}
public class ABVariableArrayBool
{
	private bool[] m_value;

	public string Name
	{
		get;
		set;
	}

	public bool[] DefaultValue
	{
		get;
		set;
	}

	public bool[] Value
	{
		get
		{
			// The first read parses and caches the result. When the raw string is empty, the
			// cached array is the DefaultValue array itself, so writing into Value also changes
			// DefaultValue.
			if (m_value == null)
			{
				m_value = parse_values();
			}
			return m_value;
		}
	}

	public event Action OnValueChanged;

	public ABVariableArrayBool(string name, bool[] default_value)
	{
		Name = name;
		DefaultValue = default_value;
	}

	private bool[] parse_values()
	{
		string raw_value = string.Empty;
		bool[] values = DefaultValue;
		if (!string.IsNullOrEmpty(raw_value))
		{
			char[] separator = new char[1]
			{
				','
			};
			string[] entries = raw_value.Split(separator);
			values = new bool[entries.Length];
			for (int i = 0; i < entries.Length; i++)
			{
				// A failed parse leaves the entry false, and bool.TryParse ignores case. Example:
				// "True,x" gives [true, false].
				bool.TryParse(entries[i], out values[i]);
			}
		}
		return values;
	}

	private void var_value_changed_listener()
	{
		m_value = parse_values();
	}
}
public class ABVariableArrayFloat
{
	private float[] m_value;

	public string Name
	{
		get;
		set;
	}

	public float[] DefaultValue
	{
		get;
		set;
	}

	public float[] Value
	{
		get
		{
			if (m_value == null)
			{
				m_value = parse_values();
			}
			return m_value;
		}
	}

	public event Action OnValueChanged;

	public ABVariableArrayFloat(string name, float[] default_value)
	{
		Name = name;
		DefaultValue = default_value;
	}

	private float[] parse_values()
	{
		string raw_value = string.Empty;
		float[] values = DefaultValue;
		if (!string.IsNullOrEmpty(raw_value))
		{
			char[] separator = new char[1]
			{
				','
			};
			string[] entries = raw_value.Split(separator);
			values = new float[entries.Length];
			for (int i = 0; i < entries.Length; i++)
			{
				// An entry that fails to parse becomes 0, and parsing follows the current
				// culture's number format.
				float.TryParse(entries[i], out values[i]);
			}
		}
		return values;
	}

	private void var_value_changed_listener()
	{
		m_value = parse_values();
	}
}
public class ABVariableArrayInt
{
	private int[] m_value;

	public string Name
	{
		get;
		set;
	}

	public int[] DefaultValue
	{
		get;
		set;
	}

	public int[] Value
	{
		get
		{
			if (m_value == null)
			{
				m_value = parse_values();
			}
			return m_value;
		}
	}

	public event Action OnValueChanged;

	public ABVariableArrayInt(string name, int[] default_value)
	{
		Name = name;
		DefaultValue = default_value;
	}

	private int[] parse_values()
	{
		string raw_value = string.Empty;
		int[] values = DefaultValue;
		if (!string.IsNullOrEmpty(raw_value))
		{
			char[] separator = new char[1]
			{
				','
			};
			string[] entries = raw_value.Split(separator);
			values = new int[entries.Length];
			for (int i = 0; i < entries.Length; i++)
			{
				// An entry that fails to parse, such as "x" or an empty piece from ",,", becomes
				// 0.
				int.TryParse(entries[i], out values[i]);
			}
		}
		return values;
	}

	private void var_value_changed_listener()
	{
		m_value = parse_values();
	}
}
public class ABVariableArrayString
{
	private string[] m_value;

	public string Name
	{
		get;
		set;
	}

	public string[] DefaultValue
	{
		get;
		set;
	}

	public string[] Value
	{
		get
		{
			if (m_value == null)
			{
				m_value = parse_values();
			}
			return m_value;
		}
	}

	public event Action OnValueChanged;

	public ABVariableArrayString(string name, string[] default_value)
	{
		Name = name;
		DefaultValue = default_value;
	}

	private string[] parse_values()
	{
		string raw_value = string.Empty;
		string[] values = DefaultValue;
		if (!string.IsNullOrEmpty(raw_value))
		{
			char[] separator = new char[1]
			{
				','
			};
			// Strings need no conversion, so the split pieces are returned as they are, including
			// empty ones.
			return raw_value.Split(separator);
		}
		return values;
	}

	private void var_value_changed_listener()
	{
		m_value = parse_values();
	}
}
public class ABVariableBool : ABVariable<bool>
{
	public ABVariableBool(string name, bool default_value)
		: base(name, default_value)
	{
	}
}
public class ABVariableFloat : ABVariable<float>
{
	/// <summary>
	/// The float bounds appear only in ToString; Value returns the base value unchanged.
	/// </summary>
	private float? m_min;

	private float? m_max;

	public override float Value => base.Value;

	public ABVariableFloat(string name, float default_value, float? min = default(float?), float? max = default(float?))
		: base(name, default_value)
	{
		m_min = min;
		m_max = max;
	}

	public override string ToString()
	{
		return base.ToString() + $"\nMin Value: {(m_min.HasValue ? m_min.Value.ToString() : "None")}\nMax Value: {(m_max.HasValue ? m_max.Value.ToString() : "None")}";
	}
}
public class ABVariableInt : ABVariable<int>
{
	private int? m_min;

	private int? m_max;

	public override int Value
	{
		get
		{
			// Out-of-range values fall back to DefaultValue rather than being clamped to the
			// bound. Example: with min 0 and a base value of -3, the result is DefaultValue, not
			// 0.
			if (m_min.HasValue && base.Value < m_min.Value)
			{
				return DefaultValue;
			}
			if (m_max.HasValue && base.Value > m_max.Value)
			{
				return DefaultValue;
			}
			return base.Value;
		}
	}

	/// <summary>
	/// Min and max are optional, and a null bound is not checked.
	/// </summary>
	public ABVariableInt(string name, int default_value, int? min = default(int?), int? max = default(int?))
		: base(name, default_value)
	{
		m_min = min;
		m_max = max;
	}

	public override string ToString()
	{
		return base.ToString() + $"\nMin Value: {(m_min.HasValue ? m_min.Value.ToString() : "None")}\nMax Value: {(m_max.HasValue ? m_max.Value.ToString() : "None")}";
	}
}
public class ABVariableString : ABVariable<string>
{
	public ABVariableString(string name, string default_value)
		: base(name, default_value)
	{
	}
}
/// <summary>
/// The remote-tunable values the game reads, each at its local default until a remote value exists.
/// </summary>
public static class ABVariables
{
	public static readonly ABVariableInt MACHINE_ARCADE_COST = new ABVariableInt("machine_arcade_cost", 1);
	public static readonly ABVariableInt MACHINE_BOARDWALK_COST = new ABVariableInt("machine_boardwalk_cost", 2);
	public static readonly ABVariableInt MACHINE_DEEP_SEA_COST = new ABVariableInt("machine_deep_sea_cost", 3);
	public static readonly ABVariableInt MACHINE_LOST_RUINS_COST = new ABVariableInt("machine_lost_ruins_cost", 4);
	public static readonly ABVariableInt MACHINE_FANTASY_LAND_COST = new ABVariableInt("machine_fantasy_land_cost", 5);
	public static readonly ABVariableInt MACHINE_STARRY_NILE_COST = new ABVariableInt("machine_starry_nile_cost", 6);
	/// <summary>
	/// Holds comma-separated event names that check_for_disabled_events adds to the disabled set.
	/// The empty default disables nothing.
	/// </summary>
	public static readonly ABVariableString LEANPLUM_DISABLED_EVENTS = new ABVariableString("leanplum_disabled_events", string.Empty);
}
