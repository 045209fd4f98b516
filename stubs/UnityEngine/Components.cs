// A stand-in for the Unity engine, written from the game's calls: components that keep state and
// draw nothing, blank assets, and sound reported to the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		/// <summary>The parameters as the scripts set them, for the host to show.</summary>
		[NonSerialized] public Dictionary<string, object> parameters = new Dictionary<string, object>();

		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && (bool)v; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class Material : Object
	{
		public Vector2 mainTextureOffset;
	}

	public class Renderer : Component
	{
		[NonSerialized] public Material material = new Material();
		/// <summary>The drawn size in units, set by the host.</summary>
		public Vector2 size = Vector2.one;

		public Bounds bounds
		{
			get { Vector3 s = transform.lossyScale; return new Bounds(transform.position, new Vector3(Math.Abs(s.x * size.x), Math.Abs(s.y * size.y), 0)); }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	/// <summary>Art cannot be had: sprites and textures are blank placeholders with a name and a size.</summary>
	public class Sprite : Object { }

	public class Texture : Object
	{
		public int width = 64, height = 64;
	}

	public class Texture2D : Texture { }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public bool isPlaying;

		public void PlayOneShot(AudioClip clip) { Engine.Play(clip); }
		public void Stop() { isPlaying = false; }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f) { Engine.Play(clip); }
	}

	public static class AudioListener
	{
		/// <summary>Nothing is heard while it is set.</summary>
		public static bool pause;
	}
}
