// Scene data of the daily login rewards (five slots, each a level-scaled resource reward), as the
// Inspector holds it; the reward popup a device shows is printed.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static partial class Scene
{
	/// <summary>
	/// Each slot's reward scales with level using multiplier 5, exponent 1 and ceiling multiple 5;
	/// only the resource type and base value differ from slot to slot.
	/// </summary>
	static LoginRewardSlot login_slot(PlayerResourceType resource_type, float base_value)
	{
		return set(new LoginRewardSlot(), "m_reward_generator", set(new RewardGeneratorResourceScaling(), "m_resource_type", resource_type,
			"m_scaling_data", new ScalingRewardData { base_value = base_value, level_multipilier = 5f, level_exponent = 1f, ceiling_multiple = 5 }));
	}

	static partial void build_login()
	{
		// The list order is the order the slots are paid in and the index printed by the reward
		// event; the wheel-spin slot has base value 0.
		make<LoginRewardManager>("LoginRewardManager", null, "m_min_player_level", 1, "m_login_reward_slots", new List<LoginRewardSlot>
		{
			login_slot(PlayerResourceType.CurrencyPrimary, 5f),
			login_slot(PlayerResourceType.CurrencyLimited, 15f),
			login_slot(PlayerResourceType.CurrencyPrimary, 25f),
			login_slot(PlayerResourceType.PrizeWheelSpin, 0f),
			login_slot(PlayerResourceType.CurrencyPremium, 5f),
		});
		// The slot's number is found by IndexOf in the manager's own slot list.
		LoginRewardManager.on_login_reward_event += slot =>
			Console.WriteLine("login reward: slot " + MonoBehaviourSingleton<LoginRewardManager>.Instance.LoginRewardSlots.IndexOf(slot) + ", " + StringDefinitions.build_string(slot.Reward));
	}

	static partial void print_login_state(TextWriter w)
	{
		LoginRewardManager manager = MonoBehaviourSingleton<LoginRewardManager>.Instance;
		List<string> slots = new List<string>();
		for (int i = 0; i < manager.LoginRewardSlots.Count; i++)
		{
			LoginRewardSlot slot = manager.LoginRewardSlots[i];
			// A slot with no reward yet prints "-"; a paid slot is marked "(paid)".
			slots.Add(i + ":" + (slot.Reward == null ? "-" : StringDefinitions.build_string(slot.Reward)) + (slot.IsComplete ? " (paid)" : ""));
		}
		// A default DateTime means the player has never checked in.
		w.WriteLine("login rewards: last check-in " + (manager.LastCheckInDate == default(DateTime) ? "never" : manager.LastCheckInDate.ToString("yyyy-MM-dd")) + ", slots " + string.Join(", ", slots));
	}
}
