// Stand-in for UnityEngine's rendering types (Renderer, MeshFilter, Mesh, Material, Light, GUIText, GUI, Gizmos, ParticleSystem): state only, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		private Material _material;
		// False while the material may be shared (a copy made by Instantiate); reading material then makes this renderer's own copy.
		private bool _ownsMaterial;

		/// <summary>This renderer's own material; a blank one when it has none.</summary>
		public Material material
		{
			get
			{
				if (!_ownsMaterial || (object)_material == null)
				{
					_material = (object)_material == null ? new Material() : new Material(_material);
					_ownsMaterial = true;
				}
				return _material;
			}
			set
			{
				_material = value;
				_ownsMaterial = true;
			}
		}

		public Material[] materials
		{
			get { return new Material[] { material }; }
		}

		internal override void OnCloned()
		{
			_ownsMaterial = false;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class MeshFilter : Component
	{
		private Mesh _sharedMesh;

		public Mesh sharedMesh
		{
			get { return _sharedMesh; }
			set { _sharedMesh = value; }
		}
	}

	public class Mesh : Object
	{
		private Vector3[] _vertices = new Vector3[0];
		private Vector2[] _uv = new Vector2[0];
		private int[] _triangles = new int[0];

		public Vector3[] vertices
		{
			get { return _vertices; }
			set { _vertices = value; }
		}

		public Vector2[] uv
		{
			get { return _uv; }
			set { _uv = value; }
		}

		public int[] triangles
		{
			get { return _triangles; }
			set { _triangles = value; }
		}

		// Nothing is drawn, so normals, bounds and the vertex order have no use here.
		public void RecalculateNormals()
		{
		}

		public void RecalculateBounds()
		{
		}

		public void Optimize()
		{
		}
	}

	/// <summary>Colours, texture offsets and the render queue, kept by property name.</summary>
	public class Material : Object
	{
		private const string MAIN_COLOR = "_Color";

		private Dictionary<string, Color> _colors = new Dictionary<string, Color>();
		private Dictionary<string, Vector2> _textureOffsets = new Dictionary<string, Vector2>();
		private int _renderQueue = 2000;

		internal Material()
		{
		}

		internal Material(Material source)
		{
			name = source.name + " (Instance)";
			_colors = new Dictionary<string, Color>(source._colors);
			_textureOffsets = new Dictionary<string, Vector2>(source._textureOffsets);
			_renderQueue = source._renderQueue;
		}

		public Color color
		{
			get { return GetColor(MAIN_COLOR); }
			set { SetColor(MAIN_COLOR, value); }
		}

		public int renderQueue
		{
			get { return _renderQueue; }
			set { _renderQueue = value; }
		}

		/// <summary>White until set.</summary>
		public Color GetColor(string propertyName)
		{
			Color color;
			return _colors.TryGetValue(propertyName, out color) ? color : Color.white;
		}

		public void SetColor(string propertyName, Color color)
		{
			_colors[propertyName] = color;
		}

		public Vector2 GetTextureOffset(string propertyName)
		{
			Vector2 offset;
			return _textureOffsets.TryGetValue(propertyName, out offset) ? offset : Vector2.zero;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset)
		{
			_textureOffsets[propertyName] = offset;
		}
	}

	public class Light : Behaviour
	{
	}

	public class GUIText : Behaviour
	{
		private string _text = "";

		public string text
		{
			get { return _text; }
			set { _text = value; }
		}
	}

	/// <summary>Immediate-mode GUI: nothing is drawn.</summary>
	public static class GUI
	{
		public static void Label(Rect position, string text)
		{
		}
	}

	/// <summary>Editor drawing aids: nothing is drawn.</summary>
	public static class Gizmos
	{
		private static Color _color = Color.white;

		public static Color color
		{
			get { return _color; }
			set { _color = value; }
		}

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}
	}

	public class ParticleSystem : Component
	{
		private bool _isPlaying;

		public bool isPlaying
		{
			get { return _isPlaying; }
		}

		public void Play()
		{
			_isPlaying = true;
		}

		public void Stop()
		{
			_isPlaying = false;
		}

		/// <summary>Removes the particles; there are none to remove.</summary>
		public void Clear()
		{
		}
	}
}
