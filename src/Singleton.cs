/// <summary>
/// Plain (non-component) singleton, created on first use or by instantiate.
/// </summary>
public abstract class Singleton<T> where T : class, new()
{
	private static T s_instance;

	public static T Instance
	{
		get
		{
			instantiate();
			return s_instance;
		}
	}

	public static void instantiate()
	{
		if (s_instance == null)
		{
			s_instance = new T();
		}
	}
}
