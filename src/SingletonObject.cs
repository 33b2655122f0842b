/// <summary>
/// Holds one instance for a singleton type; MonoBehaviourSingleton keeps one per closed T.
/// </summary>
public class SingletonObject<T> where T : class
{
	public T Instance { get; set; }
}
