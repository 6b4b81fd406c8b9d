// Stand-in for the Unity engine (not Unity itself): textures, materials, texts and sounds hold
// their values for the start to show; a sound says when it plays or stops.
using System;

namespace UnityEngine
{
	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public static class RenderSettings
	{
		public static Material skybox;
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
	}

	public class AudioSource : Behaviour
	{
		public void Play()
		{
			Console.WriteLine("[sound] " + name + " plays");
		}

		public void Stop()
		{
			Console.WriteLine("[sound] " + name + " stops");
		}
	}

	public class AudioListener : Behaviour
	{
	}
}
