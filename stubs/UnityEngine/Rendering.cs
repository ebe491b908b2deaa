// Stand-in for Unity's rendering side (cameras with real projection math, renderers, lights, materials, shaders, textures, meshes, fonts): keeps values, draws nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float depth;
		public int cullingMask = -1;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		// The first enabled camera tagged MainCamera among active objects.
		public static Camera main { get { return allCameras.FirstOrDefault(c => c.tag == "MainCamera"); } }
		public static Camera[] allCameras { get { return FindObjectsOfType<Camera>().Where(c => c.isActiveAndEnabled).OrderBy(c => c.depth).ToArray(); } }

		public Rect pixelRect
		{
			get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
			set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
		}
		public float aspect { get { Rect p = pixelRect; return p.height > 0f ? p.width / p.height : 1f; } }

		// Half extents of the view at distance z from the camera.
		Vector2 HalfSize(float z)
		{
			float h = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5) * z;
			return new Vector2(h * aspect, h);
		}
		public Vector3 WorldToViewportPoint(Vector3 world)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (world - transform.position);
			Vector2 h = HalfSize(l.z);
			float x = h.x == 0f ? 0f : l.x / h.x, y = h.y == 0f ? 0f : l.y / h.y;
			return new Vector3((x + 1f) * 0.5f, (y + 1f) * 0.5f, l.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector2 h = HalfSize(v.z);
			Vector3 l = new Vector3((v.x * 2f - 1f) * h.x, (v.y * 2f - 1f) * h.y, v.z);
			return transform.position + transform.rotation * l;
		}
		public Vector3 ViewportToScreenPoint(Vector3 v) { Rect p = pixelRect; return new Vector3(p.x + v.x * p.width, p.y + v.y * p.height, v.z); }
		public Vector3 ScreenToViewportPoint(Vector3 s)
		{
			Rect p = pixelRect;
			return new Vector3(p.width == 0f ? 0f : (s.x - p.x) / p.width, p.height == 0f ? 0f : (s.y - p.y) / p.height, s.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 world) { return ViewportToScreenPoint(WorldToViewportPoint(world)); }
		public Vector3 ScreenToWorldPoint(Vector3 screen) { return ViewportToWorldPoint(ScreenToViewportPoint(screen)); }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
		Material[] mats = new Material[0];
		int instancedFor;

		public Material sharedMaterial { get { return mats.Length > 0 ? mats[0] : null; } set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; instancedFor = 0; } }
		public Material[] sharedMaterials { get { return (Material[])mats.Clone(); } set { mats = value == null ? new Material[0] : (Material[])value.Clone(); instancedFor = 0; } }
		// Reading material gives this renderer its own copies, as Unity does.
		public Material material { get { Instance(); return mats[0]; } set { sharedMaterial = value; } }
		// No mesh is measured: the bounds are a point at the object's position.
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		void Instance()
		{
			if (mats.Length == 0) mats = new Material[1];
			if (instancedFor == GetInstanceID()) return;
			for (int i = 0; i < mats.Length; i++) mats[i] = mats[i] == null ? new Material(Shader.Find("Standard")) : new Material(mats[i]);
			instancedFor = GetInstanceID();
		}
	}

	public class MeshRenderer : Renderer { }

	public class TrailRenderer : Renderer { }

	public class Light : Behaviour { }

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> known = new Dictionary<string, Shader>();
		// Every shader name is found: one shared Shader object a name.
		public static Shader Find(string name)
		{
			// Unity gives null for a name that matches no shader; here only a null name gives
			// null.
			if (name == null) return null;
			if (!known.TryGetValue(name, out Shader s)) known[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		public Shader shader;
		public int renderQueue = -1;
		readonly List<string> keys = new List<string>();
		readonly List<object> values = new List<object>();

		public Material(Shader shader) { this.shader = shader; name = ""; }
		public Material(Material source)
		{
			shader = source.shader;
			renderQueue = source.renderQueue;
			name = source.name;
			keys.AddRange(source.keys);
			values.AddRange(source.values);
		}
		public Material() : this(Shader.Find("Standard")) { }

		T Get<T>(string p, T fallback) { int i = keys.IndexOf(p); return i >= 0 && values[i] is T t ? t : fallback; }
		void Set(string p, object v) { int i = keys.IndexOf(p); if (i >= 0) values[i] = v; else { keys.Add(p); values.Add(v); } }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return Get<Texture>("_MainTex", null); } set { Set("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return Get("_MainTex_Offset", Vector2.zero); } set { SetTextureOffset("_MainTex", value); } }
		public void SetColor(string p, Color c) { Set(p, c); }
		public Color GetColor(string p) { return Get(p, Color.white); }
		public void SetTextureOffset(string p, Vector2 o) { Set(p + "_Offset", o); }
	}

	public class Texture : Object
	{
		protected int w, h;
		public int width { get { return w; } }
		public int height { get { return h; } }
	}

	// Keeps its pixels in memory; the GPU side is absent.
	public class Texture2D : Texture
	{
		Color[] pixels = new Color[0];
		public Texture2D() : this(1, 1) { }
		public Texture2D(int width, int height) { Resize(width, height); }
		bool Resize(int width, int height) { w = Math.Max(0, width); h = Math.Max(0, height); pixels = new Color[w * h]; return true; }
		int Index(int x, int y) { x = w == 0 ? 0 : Mathf.Clamp(x, 0, w - 1); y = h == 0 ? 0 : Mathf.Clamp(y, 0, h - 1); return y * w + x; }
		/// <summary>
		/// Out-of-range coordinates are always clamped to the edge here, whereas Unity clamps or
		/// repeats them according to the texture's wrap mode.
		/// </summary>
		public Color GetPixel(int x, int y) { return pixels.Length == 0 ? Color.clear : pixels[Index(x, y)]; }
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < w && y < h) pixels[y * w + x] = c; }
		public void SetPixels(int x, int y, int bw, int bh, Color[] colors)
		{
			for (int j = 0; j < bh; j++) for (int i = 0; i < bw; i++) SetPixel(x + i, y + j, colors[j * bw + i]);
		}
		/// <summary>
		/// Pixels set above are readable at once through GetPixel; in Unity, Apply is what uploads
		/// them so rendering sees them.
		/// </summary>
		public void Apply() { }
	}

	public class Mesh : Object { }

	public class Font : Object { }
}
