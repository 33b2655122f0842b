using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One named entry of an app ID table. A list entry holds its values comma-separated in m_string_id.
/// </summary>
[Serializable]
public class AppID
{
	[SerializeField]
	private string m_name;

	[SerializeField]
	private string m_string_id;

	public string Name { get { return m_name; } }
	public string StringID { get { return m_string_id; } }

	public List<string> StringListID
	{
		get
		{
			List<string> ids = new List<string>();
			if (!string.IsNullOrEmpty(m_string_id))
			{
				foreach (string id in m_string_id.Split(','))
				{
					ids.Add(id.Trim());
				}
			}
			return ids;
		}
	}
}
