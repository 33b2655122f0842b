// Part of the stand-in for the Unity engine: Component, Behaviour, MonoBehaviour, ScriptableObject.
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_game_object;
		// Awake was sent (or, for engine components, would have been).
		internal bool m_awoken;

		public GameObject gameObject => m_game_object;
		public Transform transform => m_game_object?.transform;
		// Unity 4's shortcut.
		public Rigidbody rigidbody => GetComponent<Rigidbody>();

		public T GetComponent<T>() => m_game_object.GetComponent<T>();
		public T[] GetComponents<T>() => m_game_object.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => m_game_object.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_game_object.GetComponentsInChildren<T>(includeInactive);
		public void SendMessage(string methodName) => m_game_object.SendMessage(methodName, null);
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;
		// OnEnable was the last of OnEnable/OnDisable sent.
		internal bool m_on;

		public bool enabled
		{
			get => m_enabled;
			set { if (m_enabled != value) { m_enabled = value; EngineHost.refresh(this); } }
		}

		public bool isActiveAndEnabled => m_enabled && m_game_object is not null && m_game_object.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_started;

		public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.start(this, routine);
		public void StopAllCoroutines() => Coroutines.stop(this);
	}

	public class ScriptableObject : Object
	{
		internal void wake()
		{
			EngineHost.send(this, "Awake");
			EngineHost.send(this, "OnEnable");
		}
	}
}
