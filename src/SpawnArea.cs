using UnityEngine;

/// <summary>
/// The box, centred on this object, in which loot is dropped into the machine.
/// </summary>
public class SpawnArea : MonoBehaviour
{
	[SerializeField] private Vector3 m_size = new Vector3(1f, 0f, 1f);

	public Vector3 get_random_position()
	{
		Vector3 center = transform.position;
		return new Vector3(
			center.x + Random.Range(-m_size.x, m_size.x) * 0.5f,
			center.y + Random.Range(-m_size.y, m_size.y) * 0.5f,
			center.z + Random.Range(-m_size.z, m_size.z) * 0.5f);
	}
}
