// Part of the stand-in for the Unity engine: Transform. World position is the sum of local positions
// up the parent chain; rotation never moves anything.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		Vector3 m_local_position;
		Quaternion m_local_rotation = Quaternion.identity;
		[NonSerialized] internal Transform m_parent;
		[NonSerialized] internal List<Transform> m_children = new List<Transform>();

		public Vector3 localPosition { get => m_local_position; set => m_local_position = value; }
		public Quaternion localRotation { get => m_local_rotation; set => m_local_rotation = value; }

		public Vector3 position
		{
			// World position only adds local positions up the chain, whereas Unity also applies
			// each parent's rotation and scale.
			get => m_parent is null ? m_local_position : m_parent.position + m_local_position;
			set => m_local_position = m_parent is null ? value : value - m_parent.position;
		}

		public Quaternion rotation
		{
			get => m_parent is null ? m_local_rotation : m_parent.rotation * m_local_rotation;
			set => m_local_rotation = m_parent is null ? value : Quaternion.Inverse(m_parent.rotation) * value;
		}

		public Transform parent { get => m_parent; set => SetParent(value, true); }
		// Iterates over a snapshot, so children may be moved while looping.
		public IEnumerator GetEnumerator() => m_children.ToArray().GetEnumerator();

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			for (Transform p = parent; p is not null; p = p.m_parent)
				if (ReferenceEquals(p, this))
				{
					Debug.LogError("A transform cannot become its own descendant.");
					return;
				}
			Vector3 world_position = position;
			Quaternion world_rotation = rotation;
			bool was_active = gameObject.activeInHierarchy;
			m_parent?.m_children.Remove(this);
			m_parent = parent;
			parent?.m_children.Add(this);
			if (worldPositionStays)
			{
				position = world_position;
				rotation = world_rotation;
			}
			if (parent is not null && parent.gameObject.m_prefab && !gameObject.m_prefab)
				EngineHost.make_prefab(gameObject);
			else if (was_active != gameObject.activeInHierarchy)
				EngineHost.refresh_tree(gameObject);
		}
	}
}
