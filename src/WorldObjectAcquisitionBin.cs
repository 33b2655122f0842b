/*
 * Hands each WorldObject that enters this trigger to the factory's acquire; other colliders are
 * ignored.
 */
using UnityEngine;

public class WorldObjectAcquisitionBin : MonoBehaviour
{
	private void OnTriggerEnter(Collider other)
	{
		WorldObject worldObject = other.GetComponent<WorldObject>();
		
		if(worldObject != null)
			WorldObjectFactory.Instance.acquire(worldObject);
	}
}
