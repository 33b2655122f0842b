// Part of the stand-in for the Unity engine: renderers, materials, particles, legacy animation and
// text assets, all as plain data.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class Material : Object
	{
		public Material() { }
	}

	public class Renderer : Component
	{
		Material[] m_materials = new Material[0];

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

	// Once played, it counts as playing.
	public class ParticleSystem : Component
	{
		bool m_playing;

		public bool isPlaying => m_playing;
		public void Play() { m_playing = true; }
	}

	public class AnimationClip : Object
	{
		float m_length;

		public float length { get => m_length; set => m_length = value; }
	}

	// Legacy animation: clips are added by name; playing one only checks that its name was added.
	public class Animation : Behaviour
	{
		List<string> m_names = new List<string>();

		public void AddClip(AnimationClip clip, string newName)
		{
			if (!m_names.Contains(newName))
				m_names.Add(newName);
		}

		public bool Play(string animation)
		{
			if (!m_names.Contains(animation))
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			return true;
		}
	}

	public class TextAsset : Object
	{
		byte[] m_bytes;

		public TextAsset(string text) { m_bytes = Encoding.UTF8.GetBytes(text ?? ""); }

		public string text => Encoding.UTF8.GetString(m_bytes);
		public override string ToString() => text;
	}
}
