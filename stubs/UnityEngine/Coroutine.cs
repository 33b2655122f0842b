// Part of the stand-in for the Unity engine: coroutines and what they can wait on.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;

		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		// Nested enumerators, innermost last.
		internal readonly List<IEnumerator> m_stack = new List<IEnumerator>();
		internal object m_wait;
		internal double m_wait_time;
		internal int m_wait_frame;
		internal bool m_done, m_stopped;

		internal Coroutine() { }
	}

	// Runs every coroutine of the scene; EngineHost resumes them once a frame after Update.
	internal static class Coroutines
	{
		internal static readonly List<Coroutine> s_running = new List<Coroutine>();

		// Runs up to the first yield at once, as Unity does.
		internal static Coroutine start(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine is null)
				throw new NullReferenceException("StartCoroutine was given a null routine.");
			if (owner.m_game_object.m_prefab || !owner.m_game_object.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { m_owner = owner };
			co.m_stack.Add(routine);
			s_running.Add(co);
			advance(co);
			return co;
		}

		static void advance(Coroutine co)
		{
			while (!co.m_done)
			{
				IEnumerator top = co.m_stack[co.m_stack.Count - 1];
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					finish(co);
					EngineHost.report(e);
					return;
				}
				if (co.m_done)
					return;
				if (!more)
				{
					co.m_stack.RemoveAt(co.m_stack.Count - 1);
					if (co.m_stack.Count == 0)
					{
						finish(co);
						return;
					}
					continue;
				}
				object wait = top.Current;
				if (wait is IEnumerator nested)
				{
					co.m_stack.Add(nested);
					continue;
				}
				if (wait is Coroutine inner && inner.m_done && !inner.m_stopped)
					continue;
				co.m_wait = wait;
				co.m_wait_time = Time.s_time;
				co.m_wait_frame = Time.s_frame_count;
				return;
			}
		}

		// A finished coroutine lets those waiting on it go on at once.
		static void finish(Coroutine co)
		{
			co.m_done = true;
			s_running.Remove(co);
			foreach (Coroutine waiter in s_running.ToArray())
				if (ReferenceEquals(waiter.m_wait, co) && !waiter.m_done && owner_alive(waiter))
					advance(waiter);
		}

		static bool owner_alive(Coroutine co) => !co.m_owner.m_destroyed && co.m_owner.m_game_object.activeInHierarchy;

		static bool ready(Coroutine co)
		{
			switch (co.m_wait)
			{
				case WaitForSeconds w:
					return Time.s_frame_count > co.m_wait_frame && Time.s_time - co.m_wait_time >= w.m_seconds - 1e-5;
				case Coroutine inner:
					// A stopped one never releases its waiters, as in Unity.
					return inner.m_done && !inner.m_stopped;
				case WWW www:
					return www.isDone;
				default:
					return Time.s_frame_count > co.m_wait_frame;
			}
		}

		internal static void resume_all()
		{
			foreach (Coroutine co in s_running.ToArray())
			{
				if (co.m_done)
					continue;
				if (!owner_alive(co))
					end(co);
				else if (ready(co))
					advance(co);
			}
		}

		static void end(Coroutine co)
		{
			co.m_done = co.m_stopped = true;
			s_running.Remove(co);
		}

		// Stops all of the owner's coroutines.
		internal static void stop(MonoBehaviour owner)
		{
			foreach (Coroutine co in s_running.ToArray())
				if (ReferenceEquals(co.m_owner, owner))
					end(co);
		}

		internal static void clear()
		{
			foreach (Coroutine co in s_running.ToArray())
				end(co);
		}
	}
}
