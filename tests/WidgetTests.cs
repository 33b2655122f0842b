/*
 * Builds UI widgets in memory under the harness and checks where they end up as simulated time
 * advances. The row tests lay WidgetShifting rows on a UIGrid and inject their private tweens by
 * field name through Scene.set. They compare positions against y = -Index * cellHeight and a
 * column offset of cellWidth. The star test fills a bar of WidgetStarProgression stars and
 * timestamps each on_toggle_complete_event to check both the order and the spacing of the fills.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class WidgetTests
{
	const float CELL_WIDTH = 100f;
	const float CELL_HEIGHT = 40f;
	const float TWEEN_TIME = 0.5f;
	/// <summary>
	/// FRAME is the step size for EngineHost.step_seconds. Timing asserts allow three frames of
	/// slack.
	/// </summary>
	const float FRAME = 0.005f;
	/// <summary>
	/// Each of these private fields gets its own stopped TweenPosition of TWEEN_TIME length.
	/// </summary>
	static readonly string[] TWEEN_FIELDS = { "m_tween_horizontal_ctl", "m_tween_horizontal_ctr", "m_tween_horizontal_ltc",
		"m_tween_horizontal_ltr", "m_tween_horizontal_rtc", "m_tween_horizontal_rtl", "m_tween_vertical_down", "m_tween_vertical_up" };

	// A grid of rows as the UI prefab lays it out: each row holds its own (stopped) tweens.
	static WidgetShifting[] build_rows(int count)
	{
		Harness.start();
		UIGrid grid = new GameObject("grid").AddComponent<UIGrid>();
		grid.cellWidth = CELL_WIDTH;
		grid.cellHeight = CELL_HEIGHT;
		WidgetShifting[] rows = new WidgetShifting[count];
		for(int i = 0; i < count; ++i)
		{
			rows[i] = Scene.make<WidgetShifting>("row" + i, grid.transform, "m_grid", grid);
			Scene.set(rows[i], "m_transform", rows[i].transform);
			foreach(string field in TWEEN_FIELDS)
			{
				TweenPosition tween = rows[i].gameObject.AddComponent<TweenPosition>();
				tween.duration = TWEEN_TIME;
				// The tweens start disabled, so only the widget's own shift calls set them
				// running.
				tween.enabled = false;
				Scene.set(rows[i], field, tween);
			}
			rows[i].Index = i;
		}
		return rows;
	}

	/// <summary>
	/// Positions are compared to three decimal places.
	/// </summary>
	static void assert_at(WidgetShifting row, float x, float y)
	{
		Assert.Equal(x, row.transform.localPosition.x, 3);
		Assert.Equal(y, row.transform.localPosition.y, 3);
	}

	[Fact]
	public void horizontal_shift_takes_lowest_free_slot_and_tweens_between_columns()
	{
		WidgetShifting[] rows = build_rows(5);
		// Shown rows hold slots 3, 1 and 0 (in that child order); row 2 is hidden; row 4 comes in.
		rows[0].Index = 3;
		rows[3].Index = 0;
		rows[2].gameObject.SetActive(false);
		WidgetShifting row = rows[4];
		// Row 4 is hidden, so its slot 4 does not count. The lowest slot not held by a shown row
		// is then 2.
		row.gameObject.SetActive(false);

		float time = row.shift_horizontal(WidgetShifting.Position.Right, WidgetShifting.Position.Left, 0.25f);

		// The returned time is the tween duration plus the 0.25 delay, so 0.75.
		Assert.Equal(TWEEN_TIME + 0.25f, time, 3);
		Assert.True(row.gameObject.activeSelf);
		Assert.Equal(2, row.Index);
		// The row starts in the right column at x = +100, one row height per index down: y = -80.
		assert_at(row, CELL_WIDTH, -2 * CELL_HEIGHT);
		// After the delay plus half the tween, x must be near the centre, within ±50.
		Harness.seconds(0.25f + TWEEN_TIME / 2f);
		Assert.InRange(row.transform.localPosition.x, -CELL_WIDTH / 2f, CELL_WIDTH / 2f);
		Harness.seconds(TWEEN_TIME);
		assert_at(row, -CELL_WIDTH, -2 * CELL_HEIGHT);
	}

	[Fact]
	public void vertical_shift_moves_the_chain_of_rows_below()
	{
		WidgetShifting[] rows = build_rows(4);
		rows[1].gameObject.SetActive(false);

		// Moving row 2 up takes it from slot 2 to 1 and pulls row 3 from 3 to 2. Hidden row 1
		// keeps index 1.
		rows[2].shift_vertical(true);
		Harness.seconds(TWEEN_TIME + 0.1f);

		Assert.Equal(new[] { 0, 1, 1, 2 }, new[] { rows[0].Index, rows[1].Index, rows[2].Index, rows[3].Index });
		assert_at(rows[0], 0f, 0f);
		assert_at(rows[2], 0f, -1 * CELL_HEIGHT);
		assert_at(rows[3], 0f, -2 * CELL_HEIGHT);

		// Going down moves into the slot below, on the same layout (y = -Index * cellHeight).
		rows[2].shift_vertical(false);
		Harness.seconds(TWEEN_TIME + 0.1f);
		Assert.Equal(2, rows[2].Index);
		assert_at(rows[2], 0f, -2 * CELL_HEIGHT);
	}

	/// <summary>
	/// Groups a star widget with its four sprite objects and glow tween so each can be asserted
	/// separately.
	/// </summary>
	class Star
	{
		public WidgetStarProgression widget;
		public GameObject motion, glow, filled, empty;
		public TweenPosition glow_tween;
	}

	static Star make_star(Transform bar, int level)
	{
		Star star = new Star();
		AnimationClip clip = new AnimationClip();
		clip.name = "star_motion";
		// The 0.5-second motion clip plus the one-second lead-in gives the 1.5-second first fill
		// expected below.
		clip.length = 0.5f;
		Animation animation = Scene.make<Animation>("star" + level, bar);
		animation.AddClip(clip, clip.name);
		GameObject go = animation.gameObject;
		star.motion = sprite(go, "motion");
		star.glow = sprite(go, "glow");
		star.filled = sprite(go, "filled");
		star.empty = sprite(go, "empty");
		star.glow_tween = star.glow.AddComponent<TweenPosition>();
		star.glow_tween.to = new Vector3(0f, 10f);
		star.glow_tween.enabled = false;
		// Scene.set takes field-name and value pairs and fills the widget's private references.
		star.widget = Scene.set(go.AddComponent<WidgetStarProgression>(), "m_clip_motion", clip, "m_animation", animation,
			"m_motion", star.motion.GetComponent<UISprite>(), "m_glow", star.glow.GetComponent<UISprite>(),
			"m_filled", star.filled.GetComponent<UISprite>(), "m_empty", star.empty.GetComponent<UISprite>());
		star.widget.Level = level;
		return star;
	}

	static GameObject sprite(GameObject parent, string name)
	{
		return Scene.make<UISprite>(name, parent.transform).gameObject;
	}

	[Fact]
	public void stars_fill_one_after_another_up_to_the_player_level()
	{
		Harness.start();
		// Level 3 is reached at the second threshold.
		PlayerResourceManager.Instance.add_amount(PlayerResourceType.XP, Scene.XP_THRESHOLDS[1], PlayerResourceSource.Tutorial);
		Assert.Equal(3, Player.Instance.Level);

		Transform bar = new GameObject("stars").transform;
		List<Star> stars = new List<Star>();
		for(int level = 1; level <= 5; ++level)
			stars.Add(make_star(bar, level));
		List<KeyValuePair<int, float>> filled = new List<KeyValuePair<int, float>>();
		WidgetStarProgression.on_toggle_complete_event += x => filled.Add(new KeyValuePair<int, float>(x.Level, Time.time));
		// Stars after the first follow one step apart; the step shrinks as the player nears the last machine.
		List<Machine> machines = MachineManager.Instance.Machines;
		// With a last unlock level of 6, ratio is 0.5 and its square is 0.25. The step is then 0.2
		// - 0.18 * 0.25 = 0.155 seconds.
		float ratio = 3f / machines[machines.Count - 1].UnlockLevel;
		float step = Mathf.Lerp(0.2f, 0.02f, ratio * ratio);
		// The animation index is static and shared by every star widget, so it is reset before
		// this refresh pass.
		WidgetStarProgression.reset_animation_index();
		float start = Time.time;
		stars.ForEach(x => x.widget.refresh());

		// After refresh, the level-1 star's object is inactive, so the checks below skip it.
		Assert.False(stars[0].widget.gameObject.activeSelf);
		// Halfway through the first step after the lead-in, star 2's motion is playing and star
		// 3's has not begun.
		EngineHost.step_seconds(1f + step / 2f, FRAME);
		Assert.True(stars[1].motion.activeSelf);
		Assert.False(stars[2].motion.activeSelf);
		EngineHost.step_seconds(2.5f, FRAME);

		// Level 2 fills after the one second lead-in and its motion clip, level 3 one step later.
		Assert.Equal(new[] { 2, 3 }, filled.ConvertAll(x => x.Key).ToArray());
		// The first fill lands 1.5 seconds after the refresh pass, within three frames.
		Assert.InRange(filled[0].Value - start, 1.5f, 1.5f + 3 * FRAME);
		Assert.InRange(filled[1].Value - filled[0].Value, step - 3 * FRAME, step + 3 * FRAME);
		// This checks levels 2 to 5. Stars up to level 3 show filled and the rest show empty. Only
		// the level-3 star glows, and no motion is left running.
		foreach(Star star in stars.GetRange(1, 4))
		{
			bool reached = star.widget.Level <= 3;
			Assert.Equal(reached, star.filled.activeSelf);
			Assert.Equal(!reached, star.empty.activeSelf);
			Assert.Equal(star.widget.Level == 3, star.glow.activeSelf);
			Assert.False(star.motion.activeSelf);
		}
		// Only the glowing star played its tweens (to their end).
		Assert.Equal(0f, stars[1].glow.transform.localPosition.y, 3);
		// The glow tween's target y of 10 was reached only on the level-3 star.
		Assert.Equal(10f, stars[2].glow.transform.localPosition.y, 3);

		// A star already played fills at once when refreshed.
		filled.Clear();
		stars[1].widget.refresh();
		Assert.True(stars[1].filled.activeSelf);
		// Refreshing again fills at once with no stepping and raises exactly one event, for level
		// 2.
		Assert.Equal(2, Assert.Single(filled).Key);
	}
}
