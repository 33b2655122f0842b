/// <summary>
/// What the native version check reports about a newer version in the store.
/// </summary>
public class VersionDetails
{
	public string Version { get; set; }
	public string ReleaseNotes { get; set; }
}
