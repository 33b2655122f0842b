/*
 * Picks a single mystery reward for the capsule and records how often the player declines. On
 * activation it clears the previous pick and gathers the generators from child components. Each
 * generator first gets its mystery source type applied where the component supports it, then loads
 * its saved state under the capsule's UniqueID. Up to 100 random draws then look for one usable
 * reward. claim activates the chosen reward, tells each generator whether it was the one picked,
 * and saves them. Both claim and decline adjust a decline counter kept in SaveSystem.
 */
using UnityEngine;
using System.Collections.Generic;

public class LootCapsuleMysteryReward : LootCapsule
{
	/// <summary>
	/// Kept index-aligned with m_rewards, because both are appended together, so claim can match a
	/// reward to its generator by position.
	/// </summary>
	private List<RewardGeneratorBase> m_generators = new List<RewardGeneratorBase>();
	private List<RewardBase> m_rewards = new List<RewardBase>();
	
	private const string NUM_DECLINE_VIDEO_SAVE_KEY = "RewardMystery::NumDeclineVideo";
	
	private const int NUM_GENERATION_ATTEMPTS = 100;
	
	protected override List<RewardBase> activate_rewards(AcquisitionType acquisition_type)
	{
		// Both lists are emptied first so that only this activation's pick is held, and the
		// duplicate-type check below starts from an empty list.
		m_rewards.Clear();
		m_generators.Clear();
		add_reward();
		return base.activate_rewards(acquisition_type);
	}
	
	private void add_reward()
	{
		List<RewardGeneratorBase> generators = new List<RewardGeneratorBase>();
		RewardGeneratorBaseComponent[] components = GetComponentsInChildren<RewardGeneratorBaseComponent>();
		foreach (RewardGeneratorBaseComponent component in components)
		{
			IMysteryRewardSource mystery_source = component as IMysteryRewardSource;
			if (mystery_source != null)
			{
				mystery_source.apply_mystery_reward_source_type();
			}
			component.Generator.load(UniqueID);
			generators.Add(component.Generator);
		}
		// Each draw may be rejected by the unlock check, so drawing repeats up to
		// NUM_GENERATION_ATTEMPTS times; if every draw is rejected, no reward is added.
		for (int i = 0; i < NUM_GENERATION_ATTEMPTS; ++i)
		{
			RewardGeneratorBase generator = UtilityHelper.get_random_object(generators);
			// A null result, as from an empty generator list, ends the search with no reward.
			if (generator == null)
			{
				return;
			}
			RewardBase reward = generator.generate();
			RewardLoot loot_reward = reward as RewardLoot;
			if (loot_reward != null)
			{
				//  loot capsule claw unlock check
				LootBase loot = GameHelperPC2.get_loot(loot_reward.LootID);
				LootCapsuleClaw loot_capsule_claw = loot as LootCapsuleClaw;
				LootCapsuleBoost loot_capsule_boost = loot as LootCapsuleBoost;
				if ((loot_capsule_claw != null && !MonoBehaviourSingleton<CapsuleManager>.Instance.is_unlocked(CapsuleType.Claw)) ||
				    (loot_capsule_boost != null && !MonoBehaviourSingleton<CapsuleManager>.Instance.is_unlocked(CapsuleType.Boost))) {
					// Claw or boost capsule loot is redrawn while that capsule type is still
					// locked for the player.
					continue;
				}
			}
			// A reward is kept only if no held reward has the same runtime type; with the list
			// just cleared, the first candidate that passes the unlock check is kept.
			if (m_rewards.Find(delegate(RewardBase x) { return x.GetType() == reward.GetType(); }) == null)
			{
				m_rewards.Add(reward);
				m_generators.Add(generator);
				break;
			}
		}
	}
	
	private void adjust_num_decline_video(int delta)
	{
		// The stored count is clamped at zero, so a count of 0 with delta -1 stays 0.
		SaveSystem.set_int(NUM_DECLINE_VIDEO_SAVE_KEY, Mathf.Max(0, NumDeclineVideo + delta));
	}
	
	public void claim(RewardBase reward)
	{
		int index = m_rewards.IndexOf(reward);
		if (index >= 0)
		{
			m_rewards[index].activate();
			for (int i = 0; i < m_generators.Count; ++i)
			{
				// Only the generator at the claimed index gets true; every generator is saved
				// under UniqueID afterwards.
				m_generators[i].slide_utility(i == index);
				m_generators[i].save(UniqueID);
			}
		}
		// A reward found in the list lowers the decline count by one; a reward not in the list
		// raises it, the same as decline.
		adjust_num_decline_video(index >= 0 ? -1 : 1);
	}
	
	public void decline()
	{
		adjust_num_decline_video(1);
	}
	
	public override string ToString()
	{
		return string.Format("{0} ({1})", UniqueID, DisplayName);
	}
	
	public override CapsuleType CapsuleType
	{
		get
		{
			return CapsuleType.MysteryReward;
		}
	}
	
	public static int NumDeclineVideo
	{
		get
		{
			return SaveSystem.get_int(NUM_DECLINE_VIDEO_SAVE_KEY);
		}
	}
	
	public List<RewardBase> Rewards
	{
		get
		{
			// Null entries are removed from the held list itself, and that same list is returned.
			m_rewards.RemoveAll(x => x == null);
			return m_rewards;
		}
	}
}
