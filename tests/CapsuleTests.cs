/*
 * Drives the Arcade machine's bin through Harness.drop with capsule objects and checks what each
 * kind grants: primary currency, a magnet boost that ends after its time, claws that survive a
 * restart, and mystery offers whose claim or decline moves the decline count. Each test calls
 * Harness.start first. The first test also hooks the static boost and claw events into one list,
 * so their order can be asserted.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;

// Capsules of the example scene dropped into the Arcade machine's bin, as the claw drops them.
[Collection("engine")]
public class CapsuleTests
{
	/// <summary>
	/// The coin gain is only checked to lie within 5 to 15 inclusive. The boost is checked after
	/// MAGNET_BOOST_SECONDS - 1 seconds and again after 1.5 more, which is half a second past its
	/// length, when no boost is active.
	/// </summary>
	[Fact]
	public void each_capsule_kind_dropped_into_the_bin_grants_what_it_holds()
	{
		Harness.start();
		List<string> heard = new List<string>();
		Boost.on_boost_activated_event += (boost, type, seconds) => heard.Add("on " + boost.BoostType + " " + type + " " + seconds);
		Boost.on_boost_deactivated_event += boost => heard.Add("off " + boost.BoostType);
		ClawInventory.on_claw_added_event += (claw, type) => heard.Add("claw " + claw.Name + " " + type);

		int coins = Harness.amount(PlayerResourceType.CurrencyPrimary);
		Harness.drop("capsule_coins");
		Assert.InRange(Harness.amount(PlayerResourceType.CurrencyPrimary) - coins, 5, 15);

		Harness.drop("capsule_magnet");
		Assert.Equal(new List<Boost> { MonoBehaviourSingleton<BoostManager>.Instance.get_boost(BoostType.MagnetClaw) }, MonoBehaviourSingleton<BoostManager>.Instance.get_active_boosts());
		Harness.seconds(Scene.MAGNET_BOOST_SECONDS - 1f);
		Assert.Single(MonoBehaviourSingleton<BoostManager>.Instance.get_active_boosts());
		Harness.seconds(1.5f);
		Assert.Empty(MonoBehaviourSingleton<BoostManager>.Instance.get_active_boosts());

		Harness.drop("capsule_claw");
		Harness.drop("capsule_golden_claw");
		Harness.drop("capsule_mystery");
		Assert.Single(Scene.MysteryCapsule.Rewards);
		// The coin and mystery drops add no entry here, and the magnet boost is heard both on and
		// off before either claw arrives.
		Assert.Equal(new List<string> { "on MagnetClaw Capsule " + Scene.MAGNET_BOOST_SECONDS, "off MagnetClaw", "claw Claw 1 ClawGrab", "claw Golden Claw ClawGrab" }, heard);

		// Claws are kept over a new start.
		Harness.restart();
		// Claw order follows drop order, so the second entry is the golden claw, whose bonus type
		// is checked next.
		Assert.Equal(new List<string> { "Claw 1", "Golden Claw" }, MonoBehaviourSingleton<ClawInventory>.Instance.Claws.ConvertAll(x => x.Name));
		Assert.Equal(ClawBonusType.BoostMagnetClaw, MonoBehaviourSingleton<ClawInventory>.Instance.Claws[1].BonusType);
	}

	/// <summary>
	/// Two declines leave NumDeclineVideo at 2, and one claim brings it back to 1.
	/// </summary>
	[Fact]
	public void claiming_a_mystery_offer_pays_it_and_lowers_the_declines_declining_raises_them()
	{
		Harness.start();
		Harness.drop("capsule_mystery");
		Scene.MysteryCapsule.decline();
		Harness.drop("capsule_mystery");
		Scene.MysteryCapsule.decline();
		Assert.Equal(2, LootCapsuleMysteryReward.NumDeclineVideo);

		// The claw capsule is locked at level 1, so the offer is the premium resource.
		Harness.drop("capsule_mystery");
		// The cast throws if the offer is not a resource, so it also asserts that the locked claw
		// capsule was not offered.
		RewardResource offer = (RewardResource)Scene.MysteryCapsule.Rewards[0];
		int premium = Harness.amount(PlayerResourceType.CurrencyPremium);
		Scene.MysteryCapsule.claim(offer);
		Assert.Equal(premium + offer.Amount, Harness.amount(PlayerResourceType.CurrencyPremium));
		Assert.Equal(1, LootCapsuleMysteryReward.NumDeclineVideo);
		// The generator of the claimed reward (not one of an earlier offer) slides its utility down.
		RewardGeneratorBase generator = Scene.MysteryCapsule.GetComponentsInChildren<RewardGeneratorResourceScalingComponent>()[0].Generator;
		Assert.Equal(0.5f, generator.Utility);
	}

	[Fact]
	public void a_locked_claw_capsule_is_never_offered_and_is_once_its_level_is_reached()
	{
		Harness.start();
		// A fixed seed makes the ten draws repeatable.
		UnityEngine.Random.InitState(7);
		for (int i = 0; i < 10; i++)
		{
			Harness.drop("capsule_mystery");
			Assert.IsType<RewardResource>(Scene.MysteryCapsule.Rewards[0]);
		}

		MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(PlayerResourceType.XP, Scene.XP_THRESHOLDS[0], PlayerResourceSource.Bin);
		Assert.Equal(Scene.CLAW_UNLOCK_LEVEL, MonoBehaviourSingleton<Player>.Instance.Level);
		RewardLoot claw = null;
		// Drops up to ten times until an offer is a RewardLoot; as gives null for other kinds,
		// which keeps the loop going.
		for (int i = 0; i < 10 && claw == null; i++)
		{
			Harness.drop("capsule_mystery");
			claw = Scene.MysteryCapsule.Rewards[0] as RewardLoot;
		}
		Assert.NotNull(claw);
		Scene.MysteryCapsule.claim(claw);
		Assert.Single(MonoBehaviourSingleton<ClawInventory>.Instance.Claws);
	}
}
