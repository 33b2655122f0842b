/*
 * Generic base that exposes a static Instance for each T, held in a SingletonObject created by the
 * static constructor. Only subclasses can assign it, as MissionManager does in Awake.
 */
using UnityEngine;

public abstract class MonoBehaviourSingleton<T> : MonoBehaviour where T : class
{
    private static SingletonObject<T> s_singleton_object;

    protected MonoBehaviourSingleton()
    {
    }

    static MonoBehaviourSingleton()
    {
        // Each closed generic type has its own static field, so every T gets a separate holder.
        MonoBehaviourSingleton<T>.s_singleton_object = new SingletonObject<T>();
    }

    public static T Instance
    {
        get
        {
            return MonoBehaviourSingleton<T>.s_singleton_object.Instance;
        }
        protected set
        {
            MonoBehaviourSingleton<T>.s_singleton_object.Instance = value;
        }
    }
}
