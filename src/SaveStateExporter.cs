using System.IO;
using UnityEngine;

/// <summary>
/// Reads a saved state exported as a file under persistentDataPath.
/// </summary>
public static class SaveStateExporter
{
	/// <summary>
	/// The bytes of the file with that name under persistentDataPath, or null when there is none.
	/// </summary>
	public static byte[] load_bytes_from_file(string filename)
	{
		string path = Path.Combine(Application.persistentDataPath, filename);
		return File.Exists(path) ? File.ReadAllBytes(path) : null;
	}
}
