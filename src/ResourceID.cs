using System;
using UnityEngine;

/// <summary>
/// Names a loadable asset: ID 0 means none; Path is its name under Resources.
/// </summary>
[Serializable]
public class ResourceID
{
	[SerializeField] private int m_id;
	[SerializeField] private string m_path;

	public int ID
	{
		get { return m_id; }
	}

	public string Path
	{
		get { return m_path; }
	}
}
