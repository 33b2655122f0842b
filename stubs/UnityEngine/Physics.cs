// Part of the stand-in for the Unity engine: colliders as boxes, rigidbodies as data, raycasts and
// cameras. There is no simulation; trigger overlaps are checked by EngineHost at each fixed step.
namespace UnityEngine
{
	// A box around the object's position; size is the full size.
	public class Collider : Component
	{
		bool m_is_trigger;
		Vector3 m_size = Vector3.one;

		public bool isTrigger { get => m_is_trigger; set => m_is_trigger = value; }
		public Vector3 size { get => m_size; set => m_size = value; }
		public Bounds bounds => new Bounds(transform.position, m_size);

		// Not destroyed, on an active scene object.
		internal bool is_live => !m_destroyed && !m_game_object.m_prefab && m_game_object.activeInHierarchy;
	}

	public class Rigidbody : Component
	{
		Vector3 m_velocity;
		Vector3 m_center_of_mass;
		bool m_is_kinematic;
		float m_drag;

		public Vector3 velocity { get => m_velocity; set => m_velocity = value; }
		public Vector3 centerOfMass { set => m_center_of_mass = value; }
		public bool isKinematic { get => m_is_kinematic; set => m_is_kinematic = value; }
		public float drag { set => m_drag = value; }
	}

	public struct RaycastHit
	{
		internal Collider m_collider;

		public Collider collider => m_collider;
		public Vector3 point { get; set; }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		// Nearest collider box the ray enters within maxDistance; a ray starting inside a box ignores it.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = default;
			float best = float.PositiveInfinity;
			foreach (Collider collider in EngineHost.live<Collider>())
				if (collider.is_live && (layerMask & (1 << collider.gameObject.layer)) != 0
					&& collider.bounds.IntersectRay(ray, out float distance) && distance >= 0f && distance <= maxDistance && distance < best)
				{
					best = distance;
					hitInfo = new RaycastHit { m_collider = collider, point = ray.GetPoint(distance) };
				}
			return hitInfo.m_collider is not null;
		}
	}

	public class Camera : Behaviour
	{
		float m_depth;
		int m_culling_mask = -1;

		public float depth { get => m_depth; set => m_depth = value; }
		public int cullingMask { get => m_culling_mask; set => m_culling_mask = value; }

		public static Camera[] allCameras => EngineHost.live<Camera>().FindAll(c => c.isActiveAndEnabled).ToArray();

		// Screen pixels are world units: the ray starts at the camera offset by the screen point and
		// looks along +z.
		public Ray ScreenPointToRay(Vector3 position) => new Ray(transform.position + new Vector3(position.x, position.y, 0f), Vector3.forward);
		// The inverse of ScreenPointToRay; z is the distance in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 position) => position - transform.position;
	}
}
