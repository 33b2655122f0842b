// Part of the stand-in for the Unity engine: GameObject, a named holder of components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_active = true;
		// A prefab asset: outside the scene, never sent messages.
		internal bool m_prefab;
		int m_layer;

		public GameObject(string name)
		{
			this.name = name;
			EngineHost.register(this);
			attach(typeof(Transform));
		}

		public Transform transform => (Transform)m_components[0];
		/// <summary>
		/// Any int is kept, unlike Unity, which refuses layers outside 0 to 31.
		/// </summary>
		public int layer { get => m_layer; set => m_layer = value; }
		public bool activeSelf => m_active;
		public bool activeInHierarchy => m_active && (transform.m_parent is null || transform.m_parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (m_active == value)
				return;
			bool was = activeInHierarchy;
			m_active = value;
			if (was != activeInHierarchy)
				EngineHost.refresh_tree(this);
		}

		/// <summary>
		/// The name is matched whole here, unlike Unity, where a name holding '/' is followed as a
		/// path through the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in EngineHost.s_objects)
				if (!go.m_destroyed && go.name == name && go.activeInHierarchy)
					return go;
			return null;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent need in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				Type type = need.m_Type0;
				if (type != null && !type.IsAbstract && typeof(Component).IsAssignableFrom(type) && GetComponent(type) is null)
					AddComponent(type);
			}
			Component c = attach(componentType);
			EngineHost.awaken(new[] { c });
			return c;
		}

		// Adds a component without any message.
		internal Component attach(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_game_object = this;
			m_components.Add(c);
			EngineHost.register(c);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T GetComponent<T>() => GetComponent(typeof(T)) is T found ? found : default;
		public T[] GetComponents<T>() => collect<T>(false, false).ToArray();
		public T GetComponentInChildren<T>(bool includeInactive = false) { List<T> all = collect<T>(true, includeInactive); return all.Count > 0 ? all[0] : default; }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => collect<T>(true, includeInactive).ToArray();

		// Depth first from this object; inactive objects are skipped unless asked for.
		internal List<T> collect<T>(bool children, bool include_inactive, List<T> into = null)
		{
			into ??= new List<T>();
			if (!include_inactive && children && !activeInHierarchy)
				return into;
			foreach (Component c in m_components)
				if (c is T t)
					into.Add(t);
			if (children)
				foreach (Transform child in transform.m_children)
					child.gameObject.collect(true, include_inactive, into);
			return into;
		}

		// Reaches every script on an active object, enabled or not; a message nobody takes is an error.
		public void SendMessage(string methodName, object value)
		{
			if (!activeInHierarchy)
				return;
			bool taken = false;
			foreach (Component c in m_components.ToArray())
				if (c is MonoBehaviour && !c.m_destroyed)
					taken |= EngineHost.send(c, methodName, value);
			if (!taken)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}
}
