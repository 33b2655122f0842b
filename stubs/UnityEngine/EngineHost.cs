// Part of the stand-in for the Unity engine: the scene, the frame loop and the messages it sends,
// driven by the host through EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		// Live scene objects and their components, in creation order; prefab assets are not here.
		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static readonly List<Component> s_components = new List<Component>();
		static readonly List<Component> s_pending_awake = new List<Component>();
		static readonly List<(Object target, double due)> s_pending_destroy = new List<(Object, double)>();
		static readonly Dictionary<(Type, string), MethodInfo> s_messages = new Dictionary<(Type, string), MethodInfo>();
		static List<(Collider, Collider)> s_overlaps = new List<(Collider, Collider)>();
		static Touch[] s_next_touches = new Touch[0];
		static double s_fixed_time_left;
		static bool s_loading;

		// Where Debug writes; null silences it.
		public static TextWriter log { get; set; } = Console.Error;
		public static readonly List<AndroidJavaCall> android_calls = new List<AndroidJavaCall>();

		public static void step(float delta_time)
		{
			if (s_loading)
				throw new InvalidOperationException("end_scene() must come before step().");
			Time.s_frame_count++;
			Time.s_delta_time = delta_time;
			Time.s_time += delta_time;
			Input.s_touches = s_next_touches;
			s_next_touches = new Touch[0];
			start_all();
			float fixed_step = Time.s_fixed_delta_time;
			s_fixed_time_left += delta_time;
			while (s_fixed_time_left >= fixed_step - 1e-6)
			{
				s_fixed_time_left -= fixed_step;
				Time.s_delta_time = fixed_step;
				send_all("FixedUpdate");
				check_triggers();
				start_all();
			}
			Time.s_delta_time = delta_time;
			send_all("Update");
			Coroutines.resume_all();
			send_all("LateUpdate");
			destroy_due();
			Input.s_touches = new Touch[0];
		}

		// Runs frames of frame_time (the last one shorter if needed) until seconds have passed.
		public static void step_seconds(float seconds, float frame_time = 1f / 30f)
		{
			if (frame_time <= 0f)
				throw new ArgumentOutOfRangeException(nameof(frame_time));
			for (double left = seconds; left > 1e-6; left -= frame_time)
				step((float)Math.Min(frame_time, left));
		}

		public static void pause() => broadcast("OnApplicationPause", true);
		public static void resume() => broadcast("OnApplicationPause", false);

		// The device is away (as between pause and resume): real time passes, game time and frames do not.
		public static void sleep(float seconds) { Time.s_slept += seconds; }

		public static void quit()
		{
			broadcast("OnApplicationQuit", null);
			PlayerPrefs.Save();
		}

		// Between these, added components wait; end_scene sends Awake to all of them in creation
		// order, then OnEnable.
		public static void begin_scene() { s_loading = true; }

		public static void end_scene()
		{
			s_loading = false;
			Component[] pending = s_pending_awake.ToArray();
			s_pending_awake.Clear();
			List<Component> woken = new List<Component>();
			foreach (Component c in pending)
				if (!c.m_destroyed && !c.m_awoken && !c.m_game_object.m_prefab && c.m_game_object.activeInHierarchy)
				{
					c.m_awoken = true;
					send(c, "Awake");
					woken.Add(c);
				}
			foreach (Component c in woken)
				refresh(c);
		}

		// Takes the object and its children out of the scene as a prefab asset: no messages, not
		// found by searches. Components added to it later get no Awake; clones of it do.
		public static GameObject make_prefab(GameObject prefab)
		{
			prefab.m_prefab = true;
			s_objects.Remove(prefab);
			foreach (Component c in prefab.m_components)
			{
				s_components.Remove(c);
				s_pending_awake.Remove(c);
			}
			foreach (Transform child in prefab.transform.m_children)
				make_prefab(child.gameObject);
			return prefab;
		}

		public static void register_resource(string name, Object asset) { Resources.s_registered[name] = asset; }
		// Input reads these during the next frame only.
		public static void set_touches(params Touch[] touches) { s_next_touches = (Touch[])touches.Clone(); }

		public static void set_screen_size(int width, int height)
		{
			Screen.s_width = width;
			Screen.s_height = height;
		}

		// Also drops PlayerPrefs held in memory, so they are read from the new folder.
		public static void set_persistent_data_path(string path)
		{
			Application.s_persistent_data_path = path;
			PlayerPrefs.drop();
		}

		// Back to a fresh start: scene objects destroyed (OnDestroy sent), resources, coroutines,
		// touches, time and unsaved PlayerPrefs dropped, Social.Active back to the local platform. The persistent data
		// path, screen size and log stay.
		public static void reset()
		{
			s_loading = false;
			for (int round = 0; round < 10 && s_objects.Count > 0; ++round)
				foreach (GameObject go in s_objects.ToArray())
					if (go.transform.m_parent is null)
						destroy_now(go);
			s_objects.Clear();
			s_components.Clear();
			s_pending_awake.Clear();
			s_pending_destroy.Clear();
			s_overlaps.Clear();
			Coroutines.clear();
			Resources.s_registered.Clear();
			Resources.s_cache.Clear();
			s_next_touches = Input.s_touches = new Touch[0];
			Time.s_time = 0;
			Time.s_delta_time = 0f;
			Time.s_frame_count = 0;
			Time.s_real.Restart();
			Time.s_slept = 0;
			s_fixed_time_left = 0;
			PlayerPrefs.drop();
			Social.Active = Social.s_local;
			android_calls.Clear();
		}

		// Exceptions from game messages and coroutines are logged, as Unity does.
		internal static void report(Exception e) => Debug.LogException(e);

		internal static void register(GameObject go) { s_objects.Add(go); }

		internal static void register(Component c)
		{
			if (!c.m_game_object.m_prefab)
				s_components.Add(c);
		}

		internal static List<T> live<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (Component c in s_components)
				if (c is T t && !c.m_destroyed)
					found.Add(t);
			return found;
		}

		internal static Object find_object(Type type)
		{
			if (type == typeof(GameObject))
				return s_objects.Find(go => !go.m_destroyed && go.activeInHierarchy);
			return s_components.Find(c => type.IsInstanceOfType(c) && !c.m_destroyed && c.m_game_object.activeInHierarchy);
		}

		// ---- messages ----

		// The most derived method of that name taking at most one argument, any visibility.
		static MethodInfo message(Type type, string name)
		{
			if (s_messages.TryGetValue((type, name), out MethodInfo found))
				return found;
			for (Type t = type; t is not null && found is null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
					{
						found = m;
						break;
					}
			return s_messages[(type, name)] = found;
		}

		// Calls the message if the target has it; a returned IEnumerator runs as a coroutine.
		internal static bool send(object target, string name, object arg = null)
		{
			MethodInfo m = message(target.GetType(), name);
			if (m is null)
				return false;
			ParameterInfo[] parameters = m.GetParameters();
			object[] args = null;
			if (parameters.Length == 1)
			{
				Type type = parameters[0].ParameterType;
				args = new[] { arg ?? (type.IsValueType ? Activator.CreateInstance(type) : null) };
			}
			try
			{
				if (m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator routine && target is MonoBehaviour mb)
					mb.StartCoroutine(routine);
			}
			catch (Exception e)
			{
				report(e);
			}
			return true;
		}

		static bool runs(Component c) => c is MonoBehaviour mb && mb.m_started && !mb.m_destroyed && mb.isActiveAndEnabled;

		static void send_all(string name)
		{
			foreach (Component c in s_components.ToArray())
				if (runs(c))
					send(c, name);
		}

		static void start_all()
		{
			foreach (Component c in s_components.ToArray())
				if (c is MonoBehaviour mb && !mb.m_started && mb.m_awoken && !mb.m_destroyed && mb.isActiveAndEnabled)
				{
					mb.m_started = true;
					send(mb, "Start");
				}
		}

		// To scripts on active objects, enabled or not.
		static void broadcast(string name, object arg)
		{
			foreach (Component c in s_components.ToArray())
				if (c is MonoBehaviour && c.m_awoken && !c.m_destroyed && c.m_game_object.activeInHierarchy)
					send(c, name, arg);
		}

		// ---- lifetime ----

		// Awake (then OnEnable) for new components, unless a scene is loading, they are on a prefab,
		// or their object is inactive (then it comes on activation).
		internal static void awaken(IList<Component> added)
		{
			foreach (Component c in added)
			{
				if (c.m_game_object.m_prefab)
					continue;
				if (s_loading)
					s_pending_awake.Add(c);
				else if (!c.m_destroyed && !c.m_awoken && c.m_game_object.activeInHierarchy)
					wake(c);
			}
		}

		static void wake(Component c)
		{
			c.m_awoken = true;
			send(c, "Awake");
			refresh(c);
		}

		// Sends OnEnable or OnDisable when a behaviour's running state changed.
		internal static void refresh(Component c)
		{
			if (c is not Behaviour b)
				return;
			bool on = b.m_awoken && !b.m_destroyed && !b.m_game_object.m_prefab && b.isActiveAndEnabled;
			if (on == b.m_on)
				return;
			b.m_on = on;
			send(b, on ? "OnEnable" : "OnDisable");
		}

		// After an object's activeInHierarchy changed: wakes, enables or disables its subtree;
		// deactivation stops coroutines.
		internal static void refresh_tree(GameObject go)
		{
			if (go.m_destroyed)
				return;
			bool active = go.activeInHierarchy;
			foreach (Component c in go.m_components.ToArray())
			{
				if (active && !c.m_awoken && !s_loading && !go.m_prefab)
					wake(c);
				else
					refresh(c);
				if (!active && c is MonoBehaviour mb)
					Coroutines.stop(mb);
			}
			foreach (Transform child in go.transform.m_children.ToArray())
				refresh_tree(child.gameObject);
		}

		internal static void destroy_later(Object target, float delay)
		{
			if (target is null)
				return;
			if (target is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed; destroy the GameObject instead.");
				return;
			}
			s_pending_destroy.Add((target, Time.s_time + delay));
		}

		static void destroy_due()
		{
			foreach (var entry in s_pending_destroy.ToArray())
				if (entry.due <= Time.s_time + 1e-6)
				{
					s_pending_destroy.Remove(entry);
					destroy_now(entry.target);
				}
		}

		static void destroy_now(Object target)
		{
			if (target.m_destroyed)
				return;
			switch (target)
			{
				case GameObject go:
					go.transform.m_parent?.m_children.Remove(go.transform);
					go.transform.m_parent = null;
					destroy_tree(go);
					break;
				case Component c:
					destroy_component(c);
					c.m_game_object.m_components.Remove(c);
					break;
				default:
					if (target is ScriptableObject)
					{
						send(target, "OnDisable");
						send(target, "OnDestroy");
					}
					target.m_destroyed = true;
					break;
			}
		}

		static void destroy_tree(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray())
				destroy_component(c);
			foreach (Transform child in go.transform.m_children.ToArray())
				destroy_tree(child.gameObject);
			go.m_destroyed = true;
			s_objects.Remove(go);
		}

		static void destroy_component(Component c)
		{
			if (c is Behaviour b && b.m_on)
			{
				b.m_on = false;
				send(b, "OnDisable");
			}
			if (c is MonoBehaviour mb)
				Coroutines.stop(mb);
			if (c.m_awoken)
				send(c, "OnDestroy");
			c.m_destroyed = true;
			s_components.Remove(c);
			s_pending_awake.Remove(c);
		}

		// ---- triggers ----

		// Pairs of live colliders, one at least a trigger, on different objects, whose boxes touch.
		// Enter and exit go to every script of both objects (disabled ones too, as in Unity). A
		// collider that is destroyed or deactivated leaves without an exit, as in Unity.
		static void check_triggers()
		{
			List<Collider> colliders = live<Collider>().FindAll(c => c.is_live);
			List<(Collider, Collider)> now = new List<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; ++i)
				for (int j = i + 1; j < colliders.Count; ++j)
				{
					Collider a = colliders[i], b = colliders[j];
					if ((a.isTrigger || b.isTrigger) && !ReferenceEquals(a.m_game_object, b.m_game_object) && a.bounds.Intersects(b.bounds))
						now.Add((a, b));
				}
			List<(Collider, Collider)> before = s_overlaps;
			s_overlaps = now;
			foreach (var pair in now)
				if (!before.Contains(pair))
					tell_pair(pair, "OnTriggerEnter");
			foreach (var pair in before)
				if (!now.Contains(pair) && pair.Item1.is_live && pair.Item2.is_live)
					tell_pair(pair, "OnTriggerExit");
		}

		static void tell_pair((Collider a, Collider b) pair, string name)
		{
			tell(pair.a.m_game_object, name, pair.b);
			tell(pair.b.m_game_object, name, pair.a);
		}

		static void tell(GameObject go, string name, Collider other)
		{
			foreach (Component c in go.m_components.ToArray())
				if (c is MonoBehaviour && c.m_awoken && !c.m_destroyed)
					send(c, name, other);
		}
	}

	// Instantiate: copies a GameObject hierarchy, or a single asset.
	internal static class Cloner
	{
		internal static Object instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original is null || original.m_destroyed)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.m_game_object;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			if (source is null)
			{
				Object copy = (Object)AssetFile.create(original.GetType());
				copy_fields(original, copy, map, 0);
				copy.name = original.name + "(Clone)";
				(copy as ScriptableObject)?.wake();
				return copy;
			}
			List<(Component from, Component to)> pairs = new List<(Component, Component)>();
			GameObject root = clone_tree(source, map, pairs);
			root.name = source.name + "(Clone)";
			root.transform.localPosition = source.transform.position;
			root.transform.localRotation = source.transform.rotation;
			// References inside the copied hierarchy now point at the copies.
			foreach (var (from, to) in pairs)
			{
				copy_fields(from, to, map, 0);
				if (from is Behaviour b)
					((Behaviour)to).m_enabled = b.m_enabled;
			}
			if (position.HasValue)
			{
				root.transform.position = position.Value;
				root.transform.rotation = rotation.Value;
			}
			EngineHost.awaken(pairs.ConvertAll(p => p.to));
			return ReferenceEquals(original, source) ? root : (Object)map[original];
		}

		static GameObject clone_tree(GameObject source, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			GameObject copy = new GameObject(source.name);
			copy.layer = source.layer;
			copy.m_active = source.m_active;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			foreach (Component c in source.m_components)
				if (c is not Transform)
				{
					Component made = copy.attach(c.GetType());
					map[c] = made;
					pairs.Add((c, made));
				}
			foreach (Transform child in source.transform.m_children)
			{
				GameObject made = clone_tree(child.gameObject, map, pairs);
				made.transform.m_parent = copy.transform;
				copy.transform.m_children.Add(made.transform);
			}
			return copy;
		}

		// Unity's serialized fields: public or [SerializeField], not static, readonly or
		// [NonSerialized]. Fields of the engine's own components are all copied, except its
		// bookkeeping in Object, Component and Behaviour.
		static void copy_fields(object from, object to, Dictionary<object, object> map, int depth)
		{
			for (Type t = from.GetType(); t is not null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour)
				&& t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly)
						continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField)) && t.Assembly != typeof(Object).Assembly)
						continue;
					if (copy(f.GetValue(from), map, depth, out object value))
						f.SetValue(to, value);
				}
		}

		// False for values Unity would not serialize; the clone keeps its own value then.
		static bool copy(object value, Dictionary<object, object> map, int depth, out object result)
		{
			result = value;
			if (value is null || value is string)
				return true;
			if (value is Object o)
			{
				if (map.TryGetValue(o, out object mapped))
					result = mapped;
				return true;
			}
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || type == typeof(decimal))
				return true;
			if (depth > 10)
				return false;
			if (value is Array array)
			{
				Array made = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; ++i)
					if (copy(array.GetValue(i), map, depth + 1, out object item))
						made.SetValue(item, i);
				result = made;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList made = (IList)Activator.CreateInstance(type);
				foreach (object element in (IList)value)
					made.Add(copy(element, map, depth + 1, out object item) ? item : null);
				result = made;
				return true;
			}
			// Plain [Serializable] classes and structs of the game get a deep copy.
			if (type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type) && !(type.Namespace ?? "").StartsWith("System"))
			{
				result = AssetFile.create(type);
				copy_fields(value, result, map, depth + 1);
				return true;
			}
			// Other structs (vectors and such) are copied by value.
			return type.IsValueType;
		}
	}

	// Sets serialized fields the way the engine does when it loads a scene; for hosts and tests.
	public static class Inspector
	{
		// The field must be public or [SerializeField], on the target's type or a base type. Arrays
		// and lists convert into each other, numbers and enum names into the field's type.
		public static T set<T>(T target, string field_name, object value)
		{
			FieldInfo f = AssetFile.field(target.GetType(), field_name);
			if (f is null || !f.IsPublic && !f.IsDefined(typeof(SerializeField)))
				throw new ArgumentException(target.GetType().Name + " has no serialized field " + field_name);
			// Boxed once, so a struct target comes back changed.
			object boxed = target;
			f.SetValue(boxed, convert(value, f.FieldType));
			return (T)boxed;
		}

		static object convert(object value, Type type)
		{
			if (value is null || type.IsInstanceOfType(value))
				return value;
			if (type.IsEnum)
				return value is string s ? Enum.Parse(type, s, true) : Enum.ToObject(type, value);
			Type element = AssetFile.element_type(type);
			if (element is not null && value is IEnumerable items)
			{
				List<object> converted = new List<object>();
				foreach (object item in items)
					converted.Add(convert(item, element));
				return AssetFile.collection(type, element, converted);
			}
			return Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
