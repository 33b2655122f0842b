/*
 * Configuration for one machine: its type, logic prefab, unlock level, rare-prize threshold and
 * default world objects. check_default_save_data seeds the default world objects once per machine
 * type. A persisted flag stops this from repeating. get_machine_logic instantiates the logic
 * prefab and links it back to this machine. Save keys share the prefix "Machine[<type as int>]::".
 * Grab cost comes from per-type ABVariables, and the sort weight is the unlock level.
 */
using UnityEngine;

public class Machine : MonoBehaviour, IScrollViewData, ISortable
{
	[SerializeField] private MachineType m_type = MachineType.Invalid;
	[SerializeField] private ResourceID m_machine_resource_id = null;
	[SerializeField] private string m_icon_name = null;
	[SerializeField] private string m_display_name = null;
	[SerializeField] private int m_unlock_level = 0;
	[SerializeField] private LootPrizeRarity m_rare_prize_minimum;
	[SerializeField] private WorldObjectSaveData[] m_default_world_object_data = null;
	[SerializeField] private bool m_debug_only = false;
	
	private void Awake()
	{
	}
	
	public void check_default_save_data()
	{
		// For a type whose int value is 3, the key is "Machine[3]::LoadedDefaults".
		string key = get_loaded_default_data_save_key(MachineType);
		if (!SaveSystem.get_bool(key, false))
		{
			// Defaults are saved before the flag is set, so the flag marks seeding as done only
			// after the save call returns.
			MonoBehaviourSingleton<WorldObjectFactory>.Instance.save_spawned_objects(MachineType, m_default_world_object_data);
			SaveSystem.set_bool(key, true);
		}
	}
	
	private string get_loaded_default_data_save_key(MachineType type)
	{
		return get_save_key_base(type) + "LoadedDefaults";
	}
	
	public MachineLogic get_machine_logic()
	{
		GameObject logic_prefab_obj = ResourceManager.load_prefab(m_machine_resource_id);
		if (logic_prefab_obj == null)
		{
			return null;
		}
		GameObject logic_obj = Instantiate(logic_prefab_obj) as GameObject;
		MachineLogic logic = logic_obj.GetComponent<MachineLogic>();
		// MachineLogic's event listeners read MachineReference, so it is set right after
		// Instantiate.
		logic.MachineReference = this;
		return logic;
	}
	
	public static string get_save_key_base(MachineType type)
	{
		return "Machine[" + (int)type + "]::";
	}
	
	public bool is_rare(LootBase loot)
	{
		if (loot == null)
		{
			return false;
		}
		LootPrize prize = loot as LootPrize;
		if (prize != null)
		{
			// Rarity compares by enum order, so any rarity at or above the configured minimum
			// counts as rare.
			return prize.Rarity >= m_rare_prize_minimum;
		}
		// Non-prize loot is rare only if it is a claw capsule or a mystery reward capsule.
		return
		(
			loot is LootCapsuleClaw ||
			loot is LootCapsuleMysteryReward
		);
	}
	
	public WorldObjectSaveData[] DefaultWorldObjectData
	{
		get
		{
			return m_default_world_object_data;
		}
	}
	
	public string DisplayName
	{
		get
		{
			return m_display_name;
		}
	}
	
	public PlayerResourceChangeData GrabAttemptCost
	{
		get
		{
			// Machine types not listed in the switch cost 0.
			int grab_attempt_cost = 0;
			switch (MachineType)
			{
				case MachineType.Arcade:
					grab_attempt_cost = ABVariables.MACHINE_ARCADE_COST.Value;
					break;
				case MachineType.Boardwalk:
					grab_attempt_cost = ABVariables.MACHINE_BOARDWALK_COST.Value;
					break;
				case MachineType.DeepSea:
					grab_attempt_cost = ABVariables.MACHINE_DEEP_SEA_COST.Value;
					break;
				case MachineType.LostRuins:
					grab_attempt_cost = ABVariables.MACHINE_LOST_RUINS_COST.Value;
					break;
				case MachineType.FantasyLand:
					grab_attempt_cost = ABVariables.MACHINE_FANTASY_LAND_COST.Value;
					break;
				case MachineType.StarryNile:
					grab_attempt_cost = ABVariables.MACHINE_STARRY_NILE_COST.Value;
					break;
			}
			return new PlayerResourceChangeData(PlayerResourceType.CurrencyLimited, grab_attempt_cost);
		}
	}
	
	public string IconName
	{
		get
		{
			return m_icon_name;
		}
	}
	
	public MachineType MachineType
	{
		get
		{
			return m_type;
		}
	}
	
    public string ObjectName
    {
    	get
        {
            return name;
        }
    }

    public int SortWeight
    {
    	get
    	{
    		return UnlockLevel;
        }
    }

	public bool Unlocked
	{
		get
		{
			// Debug-only machines stay locked in non-debug builds.
			if (m_debug_only && !Debug.isDebugBuild)
			{
				return false;
			}
			// A missing resource id or an id of 0 locks the machine, and so does an unlock level
			// above the player's; unlock level 5 with player level 4 stays locked.
			return !(
				m_machine_resource_id == null ||
				m_machine_resource_id.ID == 0 ||
				UnlockLevel > MonoBehaviourSingleton<Player>.Instance.Level);
		}
	}

	public int UnlockLevel
	{
		get
		{
			return m_unlock_level;
		}
		set
		{
			m_unlock_level = value;
		}
	}
}
