/*
 * Tests the game's general helpers through their public calls and what they return or write: JSON
 * decoding and encoding, the CSV writer, epoch timestamps and ArrayList conversion, pooled
 * coroutines, the rebroadcast engine events and localized text. Tests that need the running game
 * first call Harness.start, which boots on a fresh temporary data folder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class CoreTests
{
	[Fact]
	public void json_decodes_and_encodes_and_rejects_malformed_input()
	{
		Hashtable decoded = (Hashtable)JSONUtility.decode_json("{\"name\":\"claw\",\"levels\":[1,2.5],\"on\":true,\"none\":null}");
		Assert.Equal("claw", decoded["name"]);
		// Numbers come back as doubles whether or not they were written with a fraction, so 1
		// decodes as 1.0.
		Assert.Equal(new ArrayList { 1.0, 2.5 }, (ArrayList)decoded["levels"]);
		Assert.Equal(true, decoded["on"]);
		// A JSON null keeps its key in the table.
		Assert.True(decoded.ContainsKey("none"));
		Hashtable again = (Hashtable)JSONUtility.decode_json(JSONUtility.encode_json(decoded));
		Assert.Equal("claw", again["name"]);
		Assert.Equal(decoded["levels"], again["levels"]);

		Assert.Null(JSONUtility.decode_json("{\"name\": }"));
		// A nested value that is refused fails the whole decode; one that can't be written, the encode.
		Assert.Null(JSONUtility.decode_json("[{\"a\"}, 2]"));
		Assert.Null(JSONUtility.encode_json(new ArrayList { 1, new object() }));
	}

	[Fact]
	public void csv_writer_writes_rows_under_persistent_data_and_refuses_use_after_dispose()
	{
		Harness.start();
		// The file name is relative and ends up under the persistent data path the harness set;
		// ";" is the field separator.
		CsvWriter writer = new CsvWriter("grabs.csv", ";");
		writer.write_field("level");
		writer.write_field(3);
		writer.create_new_row();
		writer.write_field("xp");
		writer.Dispose();
		Assert.Equal(Path.Combine(Harness.DataPath, "grabs.csv"), Path.GetFullPath(writer.OutputFilepath));
		// Fields are joined by the separator, and every row ends with Environment.NewLine,
		// including the last one, which create_new_row never closed.
		Assert.Equal("level;3" + Environment.NewLine + "xp" + Environment.NewLine, File.ReadAllText(writer.OutputFilepath));
		Assert.Throws<ObjectDisposedException>(() => writer.write_field("late"));
	}

	[Fact]
	public void epoch_timestamps_and_array_list_conversion()
	{
		// One day after the epoch is 86400 seconds (24 × 3600).
		Assert.Equal(86400.0, DateTimeUtilities.get_timestamp_from_epoch_double(new DateTime(1970, 1, 2, 0, 0, 0, DateTimeKind.Utc)));
		long now = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
		// Two seconds either way cover the time between the two clock reads.
		Assert.InRange(long.Parse(DateTimeUtilities.get_epoch_utc_timestamp()), now - 2, now + 2);
		Assert.Equal(new List<int> { 4, 5 }, new ArrayList { 4, 5 }.ToList<int>());
		// Each element is cast, so a string in the list throws.
		Assert.Throws<InvalidCastException>(() => new ArrayList { "x" }.ToList<int>());
	}

	static IEnumerator count_frames(List<int> seen, int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			seen.Add(i);
			yield return null;
		}
		// After its per-frame steps the routine waits half a second of game time, so the final -1
		// appears only once that time has been stepped.
		yield return new WaitForSeconds(0.5f);
		seen.Add(-1);
	}

	[Fact]
	public void pooled_coroutines_run_to_their_end_and_a_running_name_is_refused()
	{
		Harness.start();
		object owner = new object();
		List<int> seen = new List<int>();
		Assert.True(CoroutineManager.Instance.start_coroutine(owner, "count", count_frames(seen, 3)));
		// A name already running for the same owner is refused, while the next call shows that the
		// same name under another owner is accepted.
		Assert.False(CoroutineManager.Instance.start_coroutine(owner, "count", count_frames(new List<int>(), 1)));
		Assert.True(CoroutineManager.Instance.start_coroutine(new object(), "count", count_frames(new List<int>(), 1)));
		Harness.frames(3);
		Assert.Equal(new List<int> { 0, 1, 2 }, seen);
		Harness.seconds(1f);
		Assert.Equal(-1, seen[seen.Count - 1]);
		// Once the first routine has finished, its name is free again for the same owner.
		Assert.True(CoroutineManager.Instance.start_coroutine(owner, "count", count_frames(seen, 0)));
	}

	[Fact]
	public void unity_event_manager_rebroadcasts_frames_pause_and_quit()
	{
		Harness.start();
		List<string> heard = new List<string>();
		UnityEventManager.Instance.on_unity_update_event += dt => heard.Add("update");
		UnityEventManager.Instance.on_unity_late_update_event += dt => heard.Add("late");
		UnityEventManager.Instance.on_unity_fixed_update_event += dt => heard.Add("fixed " + dt);
		UnityEventManager.Instance.on_unity_pause_event += paused => heard.Add("pause " + paused);
		UnityEventManager.Instance.on_unity_quit_event += () => heard.Add("quit");
		// One step runs the fixed update before update and late update, and the fixed handler gets
		// the fixed time step as its argument.
		EngineHost.step(Time.fixedDeltaTime);
		EngineHost.pause();
		EngineHost.resume();
		EngineHost.quit();
		Assert.Equal(new List<string> { "fixed " + Time.fixedDeltaTime, "update", "late", "pause True", "pause False", "quit" }, heard);
	}

	[Fact]
	public void localization_gives_english_text_or_the_callers_default()
	{
		Harness.start();
		Assert.Equal("Grab", LocalizationText.Instance.GetLocalizeTextByKey("ButtonGrab", "?"));
		Assert.Equal("?", LocalizationText.Instance.GetLocalizeTextByKey("NoSuchKey", "?"));
		// An empty key falls back to the caller's default, as an unknown key does.
		Assert.Equal("?", LocalizationText.Instance.GetLocalizeTextByKey("", "?"));
	}
}
