using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// The game state: one blob of keyed values, kept in a local file and written by Main's saves.
/// Values are held as invariant strings, so every getter parses what its setter wrote.
/// </summary>
public static class SaveSystem
{
	public const string SAVE_FILE_NAME = "GameState.json";

	private static Hashtable s_values;
	// The local state, set aside while a loaded one is tried; dropped once a save writes the file.
	private static Hashtable s_local_values;

	public static event Action<byte[]> on_save_game_state_finished_event;

	public static string LocalFilePath
	{
		get { return Path.Combine(Application.persistentDataPath, SAVE_FILE_NAME); }
	}

	public static bool LocalFileExists
	{
		get { return File.Exists(LocalFilePath); }
	}

	private static Hashtable Values
	{
		get
		{
			if (s_values == null)
			{
				s_values = read_local();
			}
			return s_values;
		}
	}

	public static bool has_key(string key, SaveKeyType key_type)
	{
		return Values.ContainsKey(key);
	}

	private static string get_raw(string key)
	{
		return Values[key] as string;
	}

	private static void set_raw(string key, string value)
	{
		Values[key] = value;
	}

	public static bool get_bool(string key, bool default_value = false)
	{
		string value = get_raw(key);
		return value == null ? default_value : value == "1";
	}

	public static void set_bool(string key, bool value)
	{
		set_raw(key, value ? "1" : "0");
	}

	public static int get_int(string key, int default_value = 0)
	{
		int result;
		return int.TryParse(get_raw(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : default_value;
	}

	public static void set_int(string key, int value)
	{
		set_raw(key, value.ToString(CultureInfo.InvariantCulture));
	}

	public static float get_float(string key, float default_value = 0f)
	{
		float result;
		return float.TryParse(get_raw(key), NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : default_value;
	}

	public static void set_float(string key, float value)
	{
		set_raw(key, value.ToString("R", CultureInfo.InvariantCulture));
	}

	public static string get_string(string key, string default_value = "")
	{
		return get_raw(key) ?? default_value;
	}

	public static void set_string(string key, string value)
	{
		set_raw(key, value);
	}

	public static DateTime get_date(string key, DateTime default_value)
	{
		long ticks;
		return long.TryParse(get_raw(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out ticks) ? new DateTime(ticks) : default_value;
	}

	public static void set_date(string key, DateTime value)
	{
		set_raw(key, value.Ticks.ToString(CultureInfo.InvariantCulture));
	}

	public static T get_enum<T>(string key, T default_value) where T : struct
	{
		T result;
		return Enum.TryParse<T>(get_raw(key), out result) ? result : default_value;
	}

	public static void set_enum<T>(string key, T value) where T : struct
	{
		set_raw(key, Convert.ToInt64(value).ToString(CultureInfo.InvariantCulture));
	}

	private static Hashtable read_local()
	{
		return LocalFileExists ? decode(File.ReadAllBytes(LocalFilePath)) : new Hashtable();
	}

	private static Hashtable decode(byte[] data)
	{
		return JSONUtility.decode_json(Encoding.UTF8.GetString(data)) as Hashtable ?? new Hashtable();
	}

	/// <summary>
	/// Replaces the state with the given bytes and has every system read it again. Null goes back to
	/// the local state: the one in play before the last bytes were loaded, or else the local file.
	/// </summary>
	public static void load_game_state(byte[] data)
	{
		Main main = MonoBehaviourSingleton<Main>.Instance;
		if (data != null)
		{
			if (main != null)
			{
				main.save_systems();
			}
			s_local_values = s_local_values ?? (Hashtable)Values.Clone();
			s_values = decode(data);
		}
		else
		{
			s_values = s_local_values ?? read_local();
			s_local_values = null;
		}
		if (main != null)
		{
			main.load_systems();
		}
	}

	/// <summary>
	/// Writes the state to the local file and hands the saved bytes to the listeners.
	/// </summary>
	public static void save_game_state()
	{
		byte[] data = Encoding.UTF8.GetBytes(JSONUtility.encode_json(Values));
		File.WriteAllBytes(LocalFilePath, data);
		s_local_values = null;
		if (on_save_game_state_finished_event != null)
		{
			on_save_game_state_finished_event(data);
		}
	}

	/// <summary>
	/// Drops the state held in memory, so the next read comes from the local file (a new start).
	/// </summary>
	public static void reset()
	{
		s_values = null;
		s_local_values = null;
	}
}
