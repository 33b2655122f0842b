/*
 * Wraps a physics prop's rigidbody, collider and mesh so other code can move, save, restore and
 * highlight it. Awake caches the components, records the mesh's first shared material as the
 * default and subscribes to grab-attempt changes. Those attempts are counted while the object is
 * active, and OnDestroy unsubscribes. Entering a trigger on the Targeter layer swaps the default
 * material for the targeted one and raises a static event, and leaving the trigger swaps it back.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(Collider))]
public class WorldObject : MonoBehaviour
{	
	public const float DEFAULT_DRAG = 2.5f;
	
	[SerializeField] Material m_targeted_material;
	[SerializeField] Vector3 m_center_of_mass_override = MathHelper.VECTOR3_ZERO;
	
	private Collider m_collider;
	private Material[] m_default_materials;
	private MeshRenderer m_mesh;
	private Rigidbody m_rigidbody;
	private Transform m_transform;

	public AcquisitionType AcquisitionType{get; set;}

	public Collider Collider{get{return m_collider;}}

	public int GrabsElapsed{get; private set;}
								
					public bool IsKinematic
					{
						get{return m_rigidbody.isKinematic;}
						set{m_rigidbody.isKinematic = value;}
					}

				/// <summary>
				/// The object counts as targeted when the targeted material is in the mesh's
				/// material list.
				/// </summary>
				public bool IsTargeted{get{return SharedMaterials.Contains(m_targeted_material);}}
				public LootBase LootReference{get; set;}
				public int MeshLayer{get{return m_mesh.gameObject.layer;} set{m_mesh.gameObject.layer = value;}}
				
				public Transform Parent
				{
					get{return m_transform.parent;}
					set{m_transform.parent = value;}
				}
	
			public Vector3 Position
			{
				get{return m_transform.position;}
				set{m_transform.position = value;}
			}
			
		public WorldObjectSaveData SaveData{get{return new WorldObjectSaveData(this);}}

		public Vector2 ScreenPosition
		{
			get
			{
				// For prize loot, the point is moved down by half the collider's height.
				Vector3 offset = -new Vector3(0f, LootReference is LootPrize ? m_collider.bounds.extents.y : 0f);
				return GameHelperPC2.screen_position(m_transform, offset);	
			}
		}

			public List<Material> SharedMaterials
			{
				// The getter returns a copy, so changes take effect only when the list is assigned
				// back, as the material methods do.
				get{return new List<Material>(m_mesh.sharedMaterials);}
				set{m_mesh.sharedMaterials = value.ToArray();}
			}

				public SpawnSource SpawnSource{get; set;}

public Vector3 Velocity
{
	get{return m_rigidbody.velocity;}
	set{m_rigidbody.velocity = value;}
}

#region Internal
	public static event Action<WorldObject> on_world_object_targeted_event;	
	
	public void add_material(Material material)
	{
		List<Material> materials = SharedMaterials;
		
		if(!materials.Contains(material))
		{
			materials.Add(material);
			SharedMaterials = materials;
		}
	}
	
	public void apply_data(WorldObjectSaveData data)
	{
		if(data != null)
		{
			m_transform.position = data.Position;
			m_transform.rotation = Quaternion.Euler(data.Rotation);
			// Velocity is cleared so the restored object does not keep moving.
			m_transform.rigidbody.velocity = Vector3.zero;
			GrabsElapsed = data.GrabsElapsed;
		}
	}

	private void Awake()
	{		
		m_transform = transform;
		
		m_collider = GetComponent<Collider>();
		
		m_rigidbody = GetComponent<Rigidbody>();
		m_mesh = GetComponentInChildren<MeshRenderer>();
		
		// Only the first shared material is kept as the default, and targeting and reset_materials
		// both work against that one.
		m_default_materials = new Material[]{m_mesh.sharedMaterial};
		
		m_rigidbody.centerOfMass = m_center_of_mass_override;
		m_rigidbody.drag = DEFAULT_DRAG;
		
		AcquisitionType = AcquisitionType.ClawGrab;
		// This is balanced by the unsubscribe in OnDestroy, because a static event would otherwise
		// keep calling destroyed objects.
		Statistics.on_grab_attempts_changed_event += on_grab_attempts_changed_listener;
	}
		
		public void on_grab_attempts_changed_listener(int delta)
		{
// An inactive object skips the attempts, and delta is added as given.
if(gameObject.activeSelf)
	GrabsElapsed += delta;
		}
		
	private void OnDestroy()
	{
		Statistics.on_grab_attempts_changed_event -= on_grab_attempts_changed_listener;
	}
	
	private void OnTriggerEnter(Collider trigger)
	{			
		if(trigger.gameObject.layer == LayerDefinitions.Targeter)
			target();
	}
	
	private void OnTriggerExit(Collider trigger)
	{
		if(trigger.gameObject.layer == LayerDefinitions.Targeter)
			untarget();
	}
	
	public void remove_material(Material material)
	{
		List<Material> materials = SharedMaterials;
		
		if(materials.Contains(material))
		{
			materials.Remove(material);
			SharedMaterials = materials;
		}
	}
	
	public void reset_materials()
	{
		// Afterwards the mesh holds exactly the one material recorded in Awake, and any added
		// materials are dropped.
		m_mesh.sharedMaterials = m_default_materials;
	}
	
	public void swap_material(Material target, Material replacement)
	{
		List<Material> materials = SharedMaterials;
			
		// Only the first match is replaced; if there is no match, the list is written back
		// unchanged.
		for(int i = 0; i < materials.Count; ++i)
		{
			if(materials[i] == target)
			{
				materials[i] = replacement;
				break;
			}
		}
		
		SharedMaterials = materials;
	}
	
	private void target()
	{
		swap_material(m_default_materials[0], m_targeted_material);
		
		if(on_world_object_targeted_event != null)
			on_world_object_targeted_event(this);
	}
	
	public void untarget()
	{
		swap_material(m_targeted_material, m_default_materials[0]);
	}
#endregion
}
