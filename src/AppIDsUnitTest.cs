/*
 * Runs two checks against the loaded AppIDs asset for the current platform.
 * InternalCrossPromotionID must resolve to a non-empty string, and MarketplaceSKU must resolve to
 * a non-empty list in which every element is non-empty.
 */
using UnityEngine;
using System.Collections.Generic;
using UnitTest;

public class AppIDsUnitTest : TestCase
{
	[UnitTestMethod]
	public void validate_string_id()
	{
		Assert.isTrue(!string.IsNullOrEmpty(AppIDs.get_string_id(ValidAppIDs.InternalCrossPromotionID)), "App IDs string id check");
	}

	[UnitTestMethod]
	public void validate_string_id_list()
	{
		List<string> marketplace_ids = AppIDs.get_string_id_list(ValidAppIDs.MarketplaceSKU);
		Assert.isNotNull(marketplace_ids, "App IDs string list check");
		Assert.isTrue(marketplace_ids.Count > 0, "App IDs string list length check");
		
		foreach (string val in marketplace_ids)
		{
			Assert.isTrue(!string.IsNullOrEmpty(val), "AppIds, string list contents check");
		}
	}
}
