/// <summary>
/// Layer numbers of the scene's objects (0-7 are the engine's own layers).
/// </summary>
public static class LayerDefinitions
{
	public const int Targeter = 8;
}
