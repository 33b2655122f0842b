/*
 * Covers app-ID lookup by platform name, the in-game unit-test runner, aspect-ratio choice, touch
 * routing, native version-check messages, notification messengers, debug asserts with the
 * automation log, and the AppsFlyer start call. Three helper types support these tests. A probe
 * test case is found by the game's test framework and fails on request. A reporter records
 * failures and the run count. An input layer refuses every touch. Static switches and screen sizes
 * changed by a test are set back in finally blocks, so a failed assertion leaves no changed state
 * for later tests in the shared engine collection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnitTest;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;

// A test class of the game's in-game framework, failing when a test asks it to.
public class PlatformProbeTestCase : TestCase
{
	/// <summary>
	/// Set only by the runner test, which clears it in its finally block so later runs of the
	/// framework pass.
	/// </summary>
	public static bool s_fail;

	[UnitTestMethod]
	public void probe()
	{
		// When it fails, the reporter receives a TestException whose Description is this message.
		UnitTest.Assert.isTrue(!s_fail, "probe assert");
	}
}

public class RecordingTestReporter : TestReporter
{
	public List<Exception> Failures = new List<Exception>();
	/// <summary>
	/// Stays at -1 until log_summary runs, so a missing summary can be told apart from a run of
	/// zero tests.
	/// </summary>
	public int SummaryRunCount = -1;

	protected override void log_failure(Exception error)
	{
		Failures.Add(error);
	}

	protected override void log_summary()
	{
		SummaryRunCount = Result.RunCount;
	}
}

class RefusingInputLayer : IInputLayer
{
	/// <summary>
	/// Returning false stops the touch before any subscriber hears of it.
	/// </summary>
	public bool should_continue_processing(List<TouchResult> touches)
	{
		return false;
	}
}

[Collection("engine")]
public class PlatformTests
{
	/// <summary>
	/// Subscribes, injects one Began touch, runs a frame and unsubscribes. It returns null when no
	/// touch result was raised during that frame.
	/// </summary>
	static List<TouchResult> touch(float x, float y)
	{
		List<TouchResult> seen = null;
		Action<List<TouchResult>> listener = touches => seen = touches;
		InputManager.OnTouchResultEvent += listener;
		EngineHost.set_touches(new Touch { position = new Vector2(x, y), phase = TouchPhase.Began });
		Harness.frames(1);
		InputManager.OnTouchResultEvent -= listener;
		return seen;
	}

	[Fact]
	public void app_ids_come_from_the_asset_table_of_its_platform_name()
	{
		Harness.start();
		// The enum key and its string name resolve to the same ID. IDs the table does not set come
		// back as null.
		Assert.Equal("googleplay-cross-promotion-0000", AppIDs.get_string_id(ValidAppIDs.InternalCrossPromotionID));
		Assert.Equal("googleplay-cross-promotion-0000", AppIDs.get_string_id("internal_cross_promotion_id"));
		Assert.Equal(new List<string> { "com.example.prizeclaw.coins_small", "com.example.prizeclaw.coins_large" }, AppIDs.get_string_id_list(ValidAppIDs.MarketplaceSKU));
		Assert.Null(AppIDs.get_string_id(ValidAppIDs.W3iID));
		Assert.Null(AppIDs.get_string_id_list(ValidAppIDs.FlurryVideoPlacementIDs));
		Assert.False(AppIDs.has_string_id("mopub_id"));
		Assert.False(Platforms.IsAmazon);

		// An asset built for the other store (its name in any case) reads that store's table.
		Inspector.set(AppIDs.Instance, "m_platform_name", "amazon");
		Assert.Equal("amazon-cross-promotion-0000", AppIDs.get_string_id(ValidAppIDs.InternalCrossPromotionID));
		Assert.True(Platforms.IsAmazon);
		// A platform name with no table of its own has no IDs at all.
		Inspector.set(AppIDs.Instance, "m_platform_name", "Kindle");
		Assert.False(AppIDs.has_string_id(ValidAppIDs.InternalCrossPromotionID));
	}

	[Fact]
	public void unit_test_manager_runs_app_ids_unit_test_and_reports_each_failure_and_the_summary()
	{
		Harness.start();
		RecordingTestReporter reporter = new RecordingTestReporter();
		UnitTestManager.execute_unit_tests(reporter);
		Assert.Empty(reporter.Failures);
		// The runner finds three tests, the probe among them.
		Assert.Equal(3, reporter.SummaryRunCount);

		PlatformProbeTestCase.s_fail = true;
		try
		{
			reporter = new RecordingTestReporter();
			UnitTestManager.execute_unit_tests(reporter);
		}
		finally
		{
			PlatformProbeTestCase.s_fail = false;
		}
		TestException failure = Assert.IsType<TestException>(Assert.Single(reporter.Failures));
		Assert.Equal("probe assert", failure.Description);
		// A failing probe adds exactly one failure, and the run still covers all three tests in
		// its summary.
		Assert.Equal(3, reporter.SummaryRunCount);
	}

	[Fact]
	public void aspect_ratio_takes_exact_sizes_then_ratios_in_tolerance_then_the_nearest_ratio()
	{
		try
		{
			EngineHost.set_screen_size(600, 1024);
			// An exact size match wins first. 760 by 1024 is about 0.742, within tolerance of 3:4,
			// which is 0.75. 1000 by 1000 is 1.0, within tolerance of none, so the nearest ratio,
			// 4:5 at 0.8, is taken.
			Assert.Equal(MPTKAspectRatio.a_600_x_1024, AspectRatios.GetAspectRatio());
			EngineHost.set_screen_size(760, 1024);
			Assert.Equal(MPTKAspectRatio.a_3_x_4, AspectRatios.GetAspectRatio());
			EngineHost.set_screen_size(1000, 1000);
			Assert.Equal(MPTKAspectRatio.a_4_x_5, AspectRatios.GetAspectRatio());
		}
		finally
		{
			EngineHost.set_screen_size(720, 1280);
		}
	}

	[Fact]
	public void a_touch_reaches_subscribers_with_the_front_camera_hit_unless_an_input_layer_stops_it()
	{
		Harness.start();
		// The menu button, seen by the UI camera, takes the touch ahead of anything behind it in
		// the world.
		TouchResult hit = Assert.Single(touch(4f, 4f));
		Assert.Same(Scene.MenuButton.gameObject, hit.TouchedObject);
		Assert.Same(Scene.UICamera, hit.RaycastCamera);

		WorldObject prize = MonoBehaviourSingleton<WorldObjectFactory>.Instance.WorldObjects[0];
		hit = Assert.Single(touch(prize.Position.x, prize.Position.y));
		Assert.Same(prize.gameObject, hit.TouchedObject);
		Assert.Same(Scene.WorldCamera, hit.RaycastCamera);
		Assert.Equal(TouchPhase.Began, hit.Phase);

		List<TouchResult> simulated = null;
		Action<List<TouchResult>> listener = touches => simulated = touches;
		InputManager.OnTouchResultEvent += listener;
		// A simulated touch is delivered without a frame. At -20, -20 it hits nothing and keeps
		// its Ended phase.
		InputManager.simulate_touch(new Vector2(-20f, -20f), TouchPhase.Ended);
		InputManager.OnTouchResultEvent -= listener;
		hit = Assert.Single(simulated);
		Assert.Null(hit.TouchedObject);
		Assert.Equal(TouchPhase.Ended, hit.Phase);

		InputManager.add_input_layer(new RefusingInputLayer());
		// With the refusing layer added, no result reaches subscribers at all.
		Assert.Null(touch(4f, 4f));
	}

	[Fact]
	public void version_check_messages_become_events_and_malformed_json_the_failure_event()
	{
		Harness.start();
		VersionDetails details = null;
		List<string> failures = new List<string>();
		bool? did_show = null;
		NativeUtilitiesCallbackManager.OnVersionCheckNewVersionAvailable += d => details = d;
		NativeUtilitiesCallbackManager.OnVersionCheckFailed += e => failures.Add(e);
		NativeUtilitiesCallbackManager.OnVersionCheckDidShowNativeDialog += shown => did_show = shown;
		GameObject native = NativeUtilitiesCallbackManager.Instance.gameObject;

		// The native side calls the GameObject by method name with a JSON string, and the parsed
		// fields arrive in the event.
		native.SendMessage("versionCheckNewVersionAvailable", "{\"Version\":\"2.1\",\"ReleaseNotes\":\"New machines\",\"Size\":12}");
		Assert.Equal("2.1", details.Version);
		Assert.Equal("New machines", details.ReleaseNotes);
		native.SendMessage("versionCheckDidShowNativeDialog", "{\"DidShow\":true}");
		Assert.True(did_show);

		details = null;
		native.SendMessage("versionCheckNewVersionAvailable", "{\"Version\":");
		Assert.Null(details);
		// Malformed JSON leaves the details unset and raises the failure event with a fixed
		// message.
		Assert.Equal(new List<string> { "Failed to parse JSON for version details!" }, failures);
	}

	[Fact]
	public void a_notification_messenger_reads_the_managers_notification_and_forwards_processing()
	{
		Harness.start();
		NotificationMessenger messenger = Scene.Notifications[0];
		GameNotificationBase notification = MonoBehaviourSingleton<GameNotificationManager>.Instance.get_notification(NotificationType.CollectLoginReward, true);
		Assert.Equal("Notification02", messenger.Name);
		Assert.Equal(notification.AlertTitleText, messenger.AlertTitleText);
		Assert.Equal(notification.AlertBodyText, messenger.AlertBodyText);
		Assert.Equal(notification.AlertActionText, messenger.AlertActionText);
		Assert.Equal(notification.TickerText, messenger.TickerText);
		Assert.True(messenger.Schedulable);
		// The fire time is set 24 hours ahead, within a minute of that.
		Assert.InRange(messenger.FireTime, DateTime.Now.AddHours(24).AddMinutes(-1), DateTime.Now.AddHours(24));

		StringWriter log = Harness.capture_log();
		messenger.process_notification(new Hashtable { { "source", "tap" } });
		// Processing logs an Opened metric with the notification type and the data encoded as
		// JSON.
		Assert.Contains("Metric Notifications/Opened/CollectLoginReward {\"source\":\"tap\"}", log.ToString());

		// A messenger whose type the scene lacks is a failed assertion.
		NotificationMessenger sale = Scene.make<NotificationMessenger>("Sale", null, "m_notification_type", NotificationType.Sale);
		// Reading text from a messenger whose type has no notification in the scene throws with
		// this message.
		Assert.Equal("No notification of type Sale", Assert.Throws<InvalidOperationException>(() => sale.AlertTitleText).Message);
	}

	[Fact]
	public void debug_assert_reaches_fatal_assert_and_automation_logs_only_when_its_file_exists()
	{
		Harness.start();
		StringWriter log = Harness.capture_log();
		DebugManager.assert(true, "fine", null);
		Assert.Equal("boom", Assert.Throws<InvalidOperationException>(() => DebugManager.assert(false, "boom", null)).Message);
		// An empty message falls back to the default text. Every failing assert is also logged as
		// a fatal error.
		Assert.Equal("Debug Assertion Failed!", Assert.Throws<InvalidOperationException>(() => DebugManager.assert(false, "", null)).Message);
		Assert.Contains("[Error] Fatal assert: boom", log.ToString());

		// The automation file is looked for on the device's storage; the log goes under the app's data.
		string automation_file = Path.Combine(Harness.DataPath, "GCAutomation");
		if (File.Exists(Singleton<Automation>.Instance.AutomationFilePath))
		{
			File.Delete(Singleton<Automation>.Instance.AutomationFilePath);
		}
		Harness.restart();
		Automation.log("grab", new Dictionary<string, object> { { "level", 2 } });
		// Without the switch file at launch, logging writes nothing.
		Assert.False(File.Exists(automation_file));

		// A later launch with the file present (as a test device has it) appends to the log.
		Directory.CreateDirectory(Path.GetDirectoryName(Singleton<Automation>.Instance.AutomationFilePath));
		File.WriteAllText(Singleton<Automation>.Instance.AutomationFilePath, "");
		// The file is checked at launch, so a restart is needed before logging starts.
		Harness.restart();
		try
		{
			Automation.log("grab", new Dictionary<string, object> { { "level", 2 } });
			Automation.log("quit", null);
		}
		finally
		{
			File.Delete(Singleton<Automation>.Instance.AutomationFilePath);
		}
		// Each entry is appended as a line: the name, then "=" and the data as JSON when there is
		// data, or the bare name when the data is null.
		Assert.Equal("grab={\"level\":2}\nquit\n", File.ReadAllText(automation_file));
	}

	[Fact]
	public void start_gives_apps_flyer_this_installs_id_which_stays_across_restarts()
	{
		Harness.start();
		// Exactly one initialize call is made, carrying the key and the vendor ID.
		AndroidJavaCall call = Assert.Single(EngineHost.android_calls, c => c.class_name == "com.dalratec.GCAppsFlyer" && c.method == "initialize");
		Assert.Equal(new object[] { "googleplay-appsflyer-key-placeholder", DeviceUtilities.get_vendor_id() }, call.args);
		string vendor_id = DeviceUtilities.get_vendor_id();
		Harness.restart();
		Assert.Equal(vendor_id, DeviceUtilities.get_vendor_id());
		Harness.start();
		// The vendor ID stays the same across a restart but changes on a fresh start.
		Assert.NotEqual(vendor_id, DeviceUtilities.get_vendor_id());
	}
}
