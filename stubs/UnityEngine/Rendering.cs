// Stand-in of the Unity engine: renderers, materials, shaders, textures, fonts, GUI textures, projectors and particles; they keep their state and draw nothing.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		[NonSerialized] Material m_material;

		public bool castShadows { get; set; } = true;
		public bool receiveShadows { get; set; } = true;
		public bool useLightProbes { get; set; }
		/// <summary>
		/// A box at the position, sized by the world scale; Unity bounds the rendered mesh in world
		/// space.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }

		public Material material
		{
			get { if (m_material == null) m_material = new Material(); return m_material; }
			set { m_material = value; }
		}
		/// <summary>
		/// No copy is made, unlike Unity's material getter.
		/// </summary>
		public Material sharedMaterial { get { return material; } set { m_material = value; } }
		public Material[] materials { get { return new Material[] { material }; } set { m_material = value != null && value.Length > 0 ? value[0] : null; } }
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class Material : Object
	{
		internal Material() { name = "Default-Material"; }
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
		public int renderQueue { get; set; } = 2000;
		public Shader shader { get; set; }
	}

	public sealed class Shader : Object
	{
		internal Shader() { }
		/// <summary>
		/// Never null here; Unity returns null for an unknown shader name.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object
	{
		internal Texture() { }
	}

	public sealed class Texture2D : Texture
	{
		internal Texture2D() { }
		public Texture2D(int width, int height) { }
	}

	public sealed class Font : Object
	{
		internal Font() { }
	}

	public enum FontStyle
	{
		Normal = 0
	}

	public class GUIElement : Behaviour
	{
	}

	public sealed class GUITexture : GUIElement
	{
		public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Texture texture { get; set; }
	}

	public sealed class Projector : Behaviour
	{
		public int ignoreLayers { get; set; }
	}

	public sealed class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Clear() { }
	}
}
