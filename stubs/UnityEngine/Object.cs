// Part of the stand-in for the Unity engine: the base Object with Unity's null semantics, and the
// serialization attributes.
using System;

namespace UnityEngine
{
	public class Object
	{
		static int s_next_id;

		internal readonly int m_id = ++s_next_id;
		internal bool m_destroyed;
		string m_name = "";

		// A component shares the name of its GameObject.
		public string name
		{
			get => this is Component c && c.m_game_object is not null ? c.m_game_object.name : m_name;
			set { if (this is Component c && c.m_game_object is not null) c.m_game_object.name = value; else m_name = value; }
		}

		public static Object Instantiate(Object original) => Cloner.instantiate(original, null, null);
		public static T Instantiate<T>(T original) where T : Object => (T)Cloner.instantiate(original, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.instantiate(original, position, rotation);

		// The object goes at the end of the frame, or once the delay has passed.
		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t) => EngineHost.destroy_later(obj, t);

		// There is a single scene that is never unloaded, so nothing needs keeping.
		public static void DontDestroyOnLoad(Object target) { }

		public static Object FindObjectOfType(Type type) => EngineHost.find_object(type);

		// A destroyed object equals null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			if (a is null)
				return b is null || b.m_destroyed;
			if (b is null)
				return a.m_destroyed;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o is not null && !o.m_destroyed;

		public override bool Equals(object other) => other is Object o ? this == o : other is null && m_destroyed;
		public override int GetHashCode() => m_id;
		public override string ToString() => name + " (" + GetType().FullName + ")";
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	// AddComponent adds these types first when the object has none of them.
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}
