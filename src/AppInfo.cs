/*
 * Exposes a version and a revision number read from a ScriptableObject asset loaded lazily from
 * Resources. If the asset is missing, Instance returns null and tries the load again on each
 * access.
 */
using System;
using UnityEngine;

public class AppInfo : ScriptableObject
{
	public static readonly string APP_INFO_FILENAME = "AppInfo";
	public static readonly string APP_INFO_PATH = "Assets/Resources/AppInfo.asset";
	
	private static AppInfo s_instance;
	public static AppInfo Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = Resources.Load(APP_INFO_FILENAME) as AppInfo;
			}
			return s_instance;
		}
	}
	
	public int Revision {get {return m_revision;}}
	
	public float Version {get {return m_version;}}
	
	[SerializeField]
	private float m_version;
	
	[SerializeField]
	private int m_revision;
}
