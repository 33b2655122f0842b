// Scene data of the capsules (one of each kind for the Arcade machine), the boosts, the claw
// inventory and claw maker, as the Inspector holds it; commands for the mystery reward's offer.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static partial class Scene
{
	/// <summary>
	/// Player level at which the Claw capsule type unlocks, the only entry in CapsuleManager's
	/// unlock list.
	/// </summary>
	public const int CLAW_UNLOCK_LEVEL = 2;
	/// <summary>
	/// Duration of the magnet claw boost, the boost the magnet capsule grants.
	/// </summary>
	public const float MAGNET_BOOST_SECONDS = 10f;

	/// <summary>
	/// Parent of every capsule object; build_capsules must assign it before its first make_capsule
	/// call, which parents under it.
	/// </summary>
	public static Transform Capsules;

	/// <summary>
	/// Every capsule gets a utility component of the given type with m_utility 1, the Arcade
	/// machine type, the shared prize model, an icon named "icon_" + id and a display name from the
	/// id with underscores as spaces ("capsule_golden_claw" gives "capsule golden claw"). The
	/// caller's field pairs are applied last, after these defaults.
	/// </summary>
	static T make_capsule<T>(string id, Type utility_type, params object[] fields) where T : LootCapsule
	{
		GameObject obj = new GameObject(id);
		obj.transform.parent = Capsules;
		set((LootUtility)obj.AddComponent(utility_type), "m_utility", 1f);
		return set(set(obj.AddComponent<T>(), "m_machine_type", MachineType.Arcade, "m_unique_id", id, "m_display_name", id.Replace('_', ' '),
			"m_resource_id", resource_id(1, PRIZE_MODEL_PATH), "m_bin_rewards", new List<RewardResourceBin>(), "m_bin_sound_delay", 0.25f,
			"m_local_lock", new CapsuleLock(), "m_icon_name", "icon_" + id), fields);
	}

	static partial void build_capsules()
	{
		// CapsuleManager's own transform becomes the Capsules parent, so the capsules built next
		// sit under the manager.
		Capsules = make<CapsuleManager>("CapsuleManager", null, "m_unlocks", new List<CapsuleManager.CapsuleUnlock>
		{
			new CapsuleManager.CapsuleUnlock { m_capsule_type = CapsuleType.Claw, m_unlock_level = CLAW_UNLOCK_LEVEL },
		}).transform;
		// The coin capsule's generator gives primary currency between 5 and 15.
		make_capsule<LootCapsuleResource>("capsule_coins", typeof(LootUtility), "m_reward_generator",
			set(new RewardGeneratorResourceCapsule(), "m_type", PlayerResourceType.CurrencyPrimary, "m_min_amount", 5, "m_max_amount", 15));
		make_capsule<LootCapsuleBoost>("capsule_magnet", typeof(LootUtility), "m_acquisition_boost_type", BoostType.MagnetClaw);
		make_capsule<LootCapsuleClaw>("capsule_claw", typeof(LootUtilityCapsuleClaw));
		// A preset claw capsule carries fixed ClawSaveData: name, bonus type and 2.
		make_capsule<LootCapsuleClawPreset>("capsule_golden_claw", typeof(LootUtilityCapsuleClaw), "m_data", new ClawSaveData("Golden Claw", ClawBonusType.BoostMagnetClaw, 2));
		// The mystery capsule's transform is kept so its two reward generators below become its
		// children; they are the offer that offer, claim and decline work on.
		Transform mystery = make_capsule<LootCapsuleMysteryReward>("capsule_mystery", typeof(LootUtility)).transform;
		make<RewardGeneratorResourceScalingComponent>("PremiumReward", mystery, "m_generator", set(new RewardGeneratorResourceScaling(),
			"m_unique_id", "premium", "m_utility_slide", 0.5f, "m_resource_type", PlayerResourceType.CurrencyPremium,
			"m_scaling_data", new ScalingRewardData { base_value = 2f, level_multipilier = 1f, level_exponent = 1f, ceiling_multiple = 1 }));
		// The second mystery reward is loot: the claw capsule, looked up by its id "capsule_claw".
		make<RewardGeneratorLootComponent>("ClawReward", mystery, "m_generator", set(new RewardGeneratorLoot(),
			"m_unique_id", "claw", "m_utility_slide", 0.5f, "m_loot_id", "capsule_claw"));

		// Both boosts are children of the BoostManager object; only the magnet's duration is
		// shared through MAGNET_BOOST_SECONDS.
		Transform boosts = new GameObject("BoostManager").AddComponent<BoostManager>().transform;
		make<Boost>("ResourceMultiplier", boosts, "m_boost_type", BoostType.ResourceMultiplier, "m_duration", 30f);
		make<Boost>("MagnetClaw", boosts, "m_boost_type", BoostType.MagnetClaw, "m_duration", MAGNET_BOOST_SECONDS);
		new GameObject("ClawInventory").AddComponent<ClawInventory>();
		// ClawHelper draws bonus types from this set of three.
		make<ClawHelper>("ClawHelper", null, "m_bonus_types", new[] { ClawBonusType.PlayerResourceRandom, ClawBonusType.BoostResourceMultiplier, ClawBonusType.PowerTornado });
	}

	/// <summary>
	/// Looked up by id on each access, not cached.
	/// </summary>
	public static LootCapsuleMysteryReward MysteryCapsule
	{
		get { return (LootCapsuleMysteryReward)GameHelperPC2.get_loot("capsule_mystery"); }
	}

	public static string describe(RewardBase reward)
	{
		RewardResource resource = reward as RewardResource;
		RewardLoot loot = reward as RewardLoot;
		// Resource rewards use StringDefinitions, loot rewards print "loot " plus the loot's
		// display name, and any other reward prints its type; a loot reward of "capsule_claw"
		// prints "loot capsule claw".
		return resource != null ? StringDefinitions.build_string(resource) : loot != null ? "loot " + GameHelperPC2.get_loot(loot.LootID).DisplayName : reward.RewardType.ToString();
	}

	static partial void add_capsules_commands(Dictionary<string, Action<string[]>> commands)
	{
		commands["offer"] = words =>
		{
			List<RewardBase> rewards = MysteryCapsule.Rewards;
			Console.WriteLine(rewards.Count == 0 ? "no mystery offer" : "mystery offer: " + string.Join(", ", rewards.ConvertAll(describe)));
		};
		commands["claim"] = words =>
		{
			List<RewardBase> rewards = MysteryCapsule.Rewards;
			// Slot index defaults to 0; an index outside the offer passes null to claim and prints
			// "nothing to claim", with the decline count printed either way.
			int index = Program.arg(words, 1, 0);
			RewardBase reward = index >= 0 && index < rewards.Count ? rewards[index] : null;
			MysteryCapsule.claim(reward);
			Console.WriteLine((reward == null ? "nothing to claim" : "claimed " + describe(reward)) + "; declines " + LootCapsuleMysteryReward.NumDeclineVideo);
		};
		commands["decline"] = words =>
		{
			MysteryCapsule.decline();
			Console.WriteLine("declined; declines " + LootCapsuleMysteryReward.NumDeclineVideo);
		};
	}

	static partial void print_capsules_state(TextWriter w)
	{
		// Each current capsule is listed by id, with "(locked)" appended while it is not yet
		// unlocked.
		List<string> capsules = MonoBehaviourSingleton<CapsuleManager>.Instance.get_current_capsules().ConvertAll(x => x.UniqueID + (x.IsUnlocked ? "" : " (locked)"));
		w.WriteLine("capsules: " + string.Join(", ", capsules));
		List<string> boosts = MonoBehaviourSingleton<BoostManager>.Instance.get_active_boosts().ConvertAll(x => x.BoostType + " " + x.TimeRemaining.ToString("0.0") + "s");
		w.WriteLine("active boosts: " + (boosts.Count == 0 ? "none" : string.Join(", ", boosts)));
		List<string> claws = MonoBehaviourSingleton<ClawInventory>.Instance.Claws.ConvertAll(x => x.Name + " (" + x.BonusType + " level " + x.Level + ")");
		w.WriteLine("claws: " + (claws.Count == 0 ? "none" : string.Join(", ", claws)));
		w.WriteLine("mystery declines: " + LootCapsuleMysteryReward.NumDeclineVideo);
	}
}
