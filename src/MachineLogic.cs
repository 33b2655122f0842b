/*
 * Runtime side of a machine. It caches rope-limit points and plays collection effects when game
 * events fire. Awake projects the bin and far-right rope limits onto the XZ plane and subscribes
 * to four static events: loot acquired, level increased, prize line complete and mission complete.
 * OnDestroy removes those same subscriptions. Loot acquisition plays normal or rare effects
 * depending on the owning Machine's rarity rule. The other three events always play rare effects.
 * Particle systems are created lazily on first use and parented under this object. Subclasses
 * extend setup and teardown through on_awake and on_destroy, which run after subscribing and after
 * unsubscribing.
 */
using UnityEngine;

public class MachineLogic : MonoBehaviour
{
	[SerializeField] private Transform m_flyoff_origin = null;
	[SerializeField] private Transform m_rope_limit_bin = null;
	[SerializeField] private Transform m_rope_limit_far_upper_right = null;
	[SerializeField] private Transform m_rope_limit_near_lower_left = null;
	[SerializeField] private SpawnArea m_spawn_area = null;
	[SerializeField] private GameObject m_item_collected_fx = null;
	[SerializeField] private GameObject m_rare_item_collected_fx = null;
	
	private ParticleSystem m_item_collected_particle_system = null;
	private ParticleSystem m_rare_item_collected_particle_system = null;
	
	private Vector2 m_acquisition_bin_center_xz = MathHelper.VECTOR2_ZERO;
	private Vector2 m_rope_limit_bin_xz = MathHelper.VECTOR2_ZERO;
	private Vector2 m_rope_limit_far_right_xz = MathHelper.VECTOR2_ZERO;
	
	protected virtual void activate_loot_effects()
	{
		if (LootCollectedParticleSystem != null)
		{
			LootCollectedParticleSystem.Play();
		}
		MonoBehaviourSingleton<SoundManager>.Instance.play_sound(SoundType.BinItemAcquired);
	}
	
	protected virtual void activate_rare_loot_effects()
	{
		if (RareLootCollectedParticleSystem != null)
		{
			RareLootCollectedParticleSystem.Play();
		}
		MonoBehaviourSingleton<SoundManager>.Instance.play_sound(SoundType.BinRareItemAcquired);
	}
	
	private void Awake()
	{
		// The acquisition bin center is taken from the near-lower-left limit's x and z, not from
		// the bin transform.
		m_acquisition_bin_center_xz = new Vector2(RopeLimitNearLowerLeftPosition.x, RopeLimitNearLowerLeftPosition.z);
		m_rope_limit_far_right_xz = new Vector2(m_rope_limit_far_upper_right.position.x, m_rope_limit_far_upper_right.position.z);
		m_rope_limit_bin_xz = new Vector2(m_rope_limit_bin.position.x, m_rope_limit_bin.position.z);
		// These events are static, so the same handlers must be removed in OnDestroy or the events
		// would keep calling this instance.
		LootBase.on_loot_acquired_event += on_loot_acquired_listener;
		Player.on_level_increased_event += on_level_increased_listener;
		PrizeLine.on_prize_line_complete_event += on_prize_line_complete_listener;
		Mission.on_mission_complete_event += on_mission_complete_listener;
		// Runs after all cached values and subscriptions are in place, so subclasses can rely on
		// them.
		on_awake();
	}
	
	public bool is_above_bin(Vector3 pos)
	{
		// Height is ignored; a bin limit at x 1, z 2 and a position at x 0.5, z 1 gives true,
		// since both coordinates are at or below the limit.
		return pos.x <= RopeLimitBin.x && pos.z <= RopeLimitBin.z;
	}
	
	protected virtual void on_awake()
	{
	}
	
	protected virtual void on_destroy()
	{
	}
	
	private void on_level_increased_listener(int level)
	{
		activate_rare_loot_effects();
	}
	
	private void on_loot_acquired_listener(LootEventData loot_event_data)
	{
		// Loot from missions, the prize wheel or mystery rewards does not arrive through the bin,
		// so no bin effects play.
		if (loot_event_data.acquisition_type == AcquisitionType.MissionReward ||
		    loot_event_data.acquisition_type == AcquisitionType.PrizeWheel ||
		    loot_event_data.acquisition_type == AcquisitionType.MysteryReward)
		{
			return;
		}
		// MachineReference must be set before any loot event reaches this listener.
		if (MachineReference.is_rare(loot_event_data.loot))
		{
			activate_rare_loot_effects();
		}
		else
		{
			activate_loot_effects();
		}
	}
	
	private void on_mission_complete_listener(Mission mission, bool force_skipped)
	{
		activate_rare_loot_effects();
	}
	
	private void on_prize_line_complete_listener(PrizeLine prize_line, AcquisitionType acquisition_type)
	{
		activate_rare_loot_effects();
	}
	
	private void OnDestroy()
	{
		LootBase.on_loot_acquired_event -= on_loot_acquired_listener;
		Player.on_level_increased_event -= on_level_increased_listener;
		PrizeLine.on_prize_line_complete_event -= on_prize_line_complete_listener;
		Mission.on_mission_complete_event -= on_mission_complete_listener;
		on_destroy();
	}
	
	public Vector2 AcquisitionBinCenterXZ
	{
		get
		{
			return m_acquisition_bin_center_xz;
		}
	}
	
	public Transform FlyoffOrigin
	{
		get
		{
			return m_flyoff_origin;
		}
	}
	
	private ParticleSystem LootCollectedParticleSystem
	{
		get
		{
			// The first access instantiates the effect prefab; Unity's null check also treats a
			// destroyed instance as null, so it would be recreated.
			if (m_item_collected_particle_system == null)
			{
				GameObject particle_obj = Instantiate(m_item_collected_fx) as GameObject;
    			// Parenting to this object means the effect is destroyed along with it.
    			particle_obj.transform.parent = transform;
				m_item_collected_particle_system = particle_obj.GetComponent<ParticleSystem>();
			}
			return m_item_collected_particle_system;
		}
	}
	
	public Machine MachineReference
	{
		get; set;
	}
	
	private ParticleSystem RareLootCollectedParticleSystem
	{
		get
		{
			// Created lazily the same way as the normal effect, from the rare effect prefab.
			if (m_rare_item_collected_particle_system == null)
			{
				GameObject particle_obj = Instantiate(m_rare_item_collected_fx) as GameObject;
    			particle_obj.transform.parent = transform;
				m_rare_item_collected_particle_system = particle_obj.GetComponent<ParticleSystem>();
			}
			return m_rare_item_collected_particle_system;
		}
	}
	
	public Vector3 RopeLimitBin
	{
		get
		{
			// Read live from the transform, unlike RopeLimitBinXZ, which is cached in Awake.
			return m_rope_limit_bin.position;
		}
	}
	
	public Vector2 RopeLimitBinXZ
	{
		get
		{
			return m_rope_limit_bin_xz;
		}
	}
	
	public Vector2 RopeLimitFarRightXZ
	{
		get
		{
			return m_rope_limit_far_right_xz;
		}
	}
	
	public Vector3 RopeLimitFarUpperRightPosition
	{
		get
		{
			return m_rope_limit_far_upper_right.position;
		}
	}
	
	public Vector3 RopeLimitNearLowerLeftPosition
	{
		get
		{
			return m_rope_limit_near_lower_left.position;
		}
	}
	
	public SpawnArea SpawnArea
	{
		get
		{
			return m_spawn_area;
		}
	}
}
