// Stand-in for Unity's rendering types: Texture, Texture2D, Material, Mesh, Renderer, MeshRenderer, Light, Camera, ParticleSystem, GUITexture (headless; see README).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// Rendering is state only: nothing is drawn.
	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Material : Object
	{
		public Texture mainTexture;
		private Dictionary<string, Color> colors = new Dictionary<string, Color>();
		private Dictionary<string, Vector2> textureOffsets = new Dictionary<string, Vector2>();

		// For the host: a plain white material.
		public Material()
		{
			color = Color.white;
		}

		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			colors = new Dictionary<string, Color>(source.colors);
			textureOffsets = new Dictionary<string, Vector2>(source.textureOffsets);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
		public Color GetColor(string propertyName) { Color color; return colors.TryGetValue(propertyName, out color) ? color : Color.clear; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { textureOffsets[propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { Vector2 offset; return textureOffsets.TryGetValue(propertyName, out offset) ? offset : Vector2.zero; }
	}

	public class Mesh : Object
	{
		private Vector3[] m_Vertices = new Vector3[0];

		public Vector3[] normals = new Vector3[0];
		public int[] triangles = new int[0];
		// Local bounds; set by the host or computed from vertices.
		public Bounds bounds;

		public Vector3[] vertices { get { return m_Vertices; } set { m_Vertices = value; RecalculateBounds(); } }

		public void RecalculateBounds()
		{
			bounds = new Bounds(m_Vertices.Length > 0 ? m_Vertices[0] : Vector3.zero, Vector3.zero);
			foreach (Vector3 vertex in m_Vertices)
				bounds.Encapsulate(vertex);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		private Material m_Material;
		private bool m_OwnsMaterial;

		public Material sharedMaterial { get { return m_Material; } set { m_Material = value; m_OwnsMaterial = false; } }

		// The renderer's own copy of its shared material, made on first access.
		public Material material
		{
			get
			{
				if (!m_OwnsMaterial)
				{
					m_Material = m_Material != null ? new Material(m_Material) : new Material();
					m_Material.name = m_Material.name + " (Instance)";
					m_OwnsMaterial = true;
				}
				return m_Material;
			}
			set
			{
				m_Material = value;
				m_OwnsMaterial = true;
			}
		}

		// A clone shares the original's material until it asks for its own.
		internal override void OnCloned()
		{
			m_OwnsMaterial = false;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
		public Color color = Color.white;
		public float range = 10f;
	}

	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public float fieldOfView = 60f;

		// The first enabled camera of an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Camera camera in Object.AllLive<Camera>())
					if (camera.enabled && camera.gameObject.active && camera.gameObject.tag == "MainCamera")
						return camera;
				return null;
			}
		}
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Texture texture;
	}
}
