// Part of the stand-in for the Unity engine: renderers, materials, particles, legacy animation and
// text assets, all as plain data.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class Material : Object
	{
		public Material() { }
		public Material(Material source) { name = source.name; }
	}

	public class Renderer : Component
	{
		bool m_enabled = true;
		Material[] m_materials = new Material[0];

		public bool enabled { get => m_enabled; set => m_enabled = value; }

		// Setting it replaces the first material only.
		public Material sharedMaterial
		{
			get => m_materials.Length > 0 ? m_materials[0] : null;
			set
			{
				if (m_materials.Length == 0)
					m_materials = new[] { value };
				else
				{
					m_materials = (Material[])m_materials.Clone();
					m_materials[0] = value;
				}
			}
		}

		// Both directions copy the array, as in Unity.
		public Material[] sharedMaterials
		{
			get => (Material[])m_materials.Clone();
			set => m_materials = value is null ? new Material[0] : (Material[])value.Clone();
		}
	}

	public class MeshRenderer : Renderer { }

	// Playing lasts until Stop.
	public class ParticleSystem : Component
	{
		bool m_playing;

		public bool isPlaying => m_playing;
		public void Play() { m_playing = true; }
		public void Stop() { m_playing = false; }
	}

	public class AnimationClip : Object
	{
		float m_length;

		public float length { get => m_length; set => m_length = value; }
	}

	// Legacy animation: a played clip counts as playing until its length of game time has passed.
	public class Animation : Behaviour
	{
		List<AnimationClip> m_clips = new List<AnimationClip>();
		List<string> m_names = new List<string>();
		AnimationClip m_clip;
		string m_playing;
		double m_end_time;

		public AnimationClip clip { get => m_clip; set => m_clip = value; }
		public bool isPlaying => m_playing != null && Time.s_time < m_end_time;

		public void AddClip(AnimationClip clip, string newName)
		{
			int at = m_names.IndexOf(newName);
			if (at >= 0)
				m_clips[at] = clip;
			else
			{
				m_names.Add(newName);
				m_clips.Add(clip);
			}
		}

		public int GetClipCount() => m_clips.Count;
		public bool IsPlaying(string name) => isPlaying && m_playing == name;
		public bool Play() => m_clip is not null && play(m_clip.name, m_clip);

		public bool Play(string animation)
		{
			int at = m_names.IndexOf(animation);
			if (at < 0)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			return play(animation, m_clips[at]);
		}

		public void Stop() { m_playing = null; }

		bool play(string name, AnimationClip clip)
		{
			m_playing = name;
			m_end_time = Time.s_time + clip.length;
			return true;
		}
	}

	public class TextAsset : Object
	{
		byte[] m_bytes;

		public TextAsset() : this("") { }
		public TextAsset(string text) { m_bytes = Encoding.UTF8.GetBytes(text ?? ""); }
		public TextAsset(byte[] bytes) { m_bytes = bytes ?? new byte[0]; }

		public string text => Encoding.UTF8.GetString(m_bytes);
		public byte[] bytes => m_bytes;
		public override string ToString() => text;
	}
}
