/*
 * Drives one star in a level progression row and shows it as empty, filled or glowing against the
 * player's level. Static state shared by every star staggers the reveal. Each refresh of an earned
 * star that has not been shown yet schedules its animation after the running delay, then lengthens
 * that delay. Finishing an animation records the highest level revealed, so later refreshes show
 * that star at once, and reset_animation_index restarts the sequence.
 */
using UnityEngine;
using System;

public class WidgetStarProgression : MonoBehaviour
{
	private const float STAR_DELAY = 0.2f;
	
	[SerializeField] AnimationClip m_clip_motion;
	[SerializeField] Animation m_animation;
	[SerializeField] UISprite m_motion;
	[SerializeField] UISprite m_glow;
	[SerializeField] UISprite m_filled;
	[SerializeField] UISprite m_empty;

	private int m_level;
	
	private UITweener[] m_tweens;
	
	public static int s_animation_index;
							public static float s_animation_delay = 1f;
	
	public static event Action<WidgetStarProgression> on_level_assigned_event;
	public static event Action<WidgetStarProgression> on_toggle_complete_event;
	
	private void on_animation_motion_complete()
	{
		toggle_sprites();
		s_animation_index = Mathf.Max(Level, s_animation_index);
	}
	
	private void play_animation()
	{
		NGUITools.SetActive(m_motion, true);
		m_animation.Play(m_clip_motion.name);
		GameHelper.wait_to_call(this, on_animation_motion_complete, m_clip_motion.length);
	}

	public void refresh()
	{		
		reset();
							// Stars above the player's level stay in the empty state that reset
							// leaves them in.
							if(!gameObject.activeSelf || Level > Player.Instance.Level)
								return;

				if(Level <= s_animation_index)
				{
					toggle_sprites();
					return;
				}
					
if(Level > Player.Instance.Level)
	return;
								
				GameHelper.wait_to_call(this, play_animation, s_animation_delay);
				// The gap shrinks from STAR_DELAY toward 0.02 as the player nears the last
				// machine's unlock level: a ratio of 0.5 gives t 0.25 and a step of 0.155 seconds.
				float ratio = (float)Player.Instance.Level / MachineManager.Instance.Machines[MachineManager.Instance.Machines.Count - 1].UnlockLevel;
				s_animation_delay += Mathf.Lerp(STAR_DELAY, 0.02f, ratio * ratio);
	}

			public int Level
			{
				get{return m_level;}
				set{m_level = value; reset(); if(on_level_assigned_event != null) on_level_assigned_event(this);}
			}
		
		private void reset()
		{			
			StopAllCoroutines();
		
			if(m_tweens == null)
				m_tweens = GetComponentsInChildren<UITweener>(true);
			
			// Stars at level 1 or below are hidden; the rest go back to the empty look with their
			// tweens rewound.
			NGUITools.SetActive(gameObject, Level > 1);
			NGUITools.SetActive(m_motion, false);
			NGUITools.SetActive(m_empty, true);
			NGUITools.SetActive(m_filled, false);
			NGUITools.SetActive(m_glow, false);
		
			UIHelper.reset_tweens(m_tweens);
			Array.ForEach(m_tweens, x => GameHelper.reset_locals(x.transform));
		}
	
	public static void reset_animation_index()
	{
		s_animation_index = 0;
		
							s_animation_delay = 1f;
	}
	
	private void toggle_sprites()
	{
		NGUITools.SetActive(m_motion, false);
		NGUITools.SetActive(m_empty, Level > Player.Instance.Level);
		NGUITools.SetActive(m_filled, Level <= Player.Instance.Level);
		// Only the star that matches the player's level glows and plays its tweens.
		NGUITools.SetActive(m_glow, Level == Player.Instance.Level);
		
		if(Level == Player.Instance.Level)
			UIHelper.play_tweens(m_tweens, true, true);
	
		if(on_toggle_complete_event != null)
			on_toggle_complete_event(this);
	}
}
