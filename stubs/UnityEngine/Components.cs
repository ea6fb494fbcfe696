// Stand-in for the Unity engine (UnityEngine): the built-in components and assets the scripts use.
// Plain state and plain geometry; nothing is drawn or played: Host prints what would be seen or heard.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	public class Mesh : Object
	{
		// A unit quad in the xz plane unless given other bounds.
		public Bounds bounds = new Bounds(Vector3.zero, new Vector3(1, 0, 1));
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

		public static Shader Find(string name)
		{
			Shader s;
			// Any name yields a shader, created on first request, unlike Unity, where Shader.Find
			// returns null for a shader it does not find.
			if (!shaders.TryGetValue(name, out s)) shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		public Shader shader;
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

		public Material(Shader shader) { this.shader = shader; name = shader == null ? "" : shader.name; colors["_Color"] = Color.white; }

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			textures = new Dictionary<string, Texture>(source.textures);
			colors = new Dictionary<string, Color>(source.colors);
			offsets = new Dictionary<string, Vector2>(source.offsets);
			scales = new Dictionary<string, Vector2>(source.scales);
		}

		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }

		public void SetTexture(string property, Texture texture) { textures[property] = texture; }
		public Texture GetTexture(string property) { Texture t; textures.TryGetValue(property, out t); return t; }
		public void SetColor(string property, Color color) { colors[property] = color; }
		public Color GetColor(string property) { Color c; colors.TryGetValue(property, out c); return c; }
		public void SetTextureOffset(string property, Vector2 offset) { offsets[property] = offset; }
		public Vector2 GetTextureOffset(string property) { Vector2 v; offsets.TryGetValue(property, out v); return v; }
		public void SetTextureScale(string property, Vector2 scale) { scales[property] = scale; }
		public Vector2 GetTextureScale(string property) { Vector2 v; return scales.TryGetValue(property, out v) ? v : Vector2.one; }

		public IEnumerable<string> textureNames { get { return textures.Keys; } }
		public IEnumerable<string> colorNames { get { return colors.Keys; } }
	}

	public class Renderer : Component
	{
		Material[] mats = new Material[0];

		/// <summary>
		/// The getter copies only the array and returns the same Material objects, unlike Unity,
		/// where renderer.materials gives the object its own material instances.
		/// </summary>
		public Material[] materials { get { return (Material[])mats.Clone(); } set { mats = (Material[])value.Clone(); } }

		public Material material
		{
			get
			{
				if (mats.Length == 0) mats = new[] { new Material(Shader.Find("Diffuse")) };
				return mats[0];
			}
			set
			{
				if (mats.Length == 0) mats = new Material[1];
				mats[0] = value;
			}
		}

		internal override void OnCloned() { mats = mats.Select(m => m == null ? null : new Material(m)).ToArray(); }

		public Bounds bounds { get { return Geometry.Bounds(gameObject, null); } }
	}

	static class Geometry
	{
		// The mesh's bounds, moved and scaled by the transform.
		internal static Bounds Bounds(GameObject go, Mesh mesh)
		{
			if (mesh == null)
			{
				MeshFilter filter = go.GetComponent<MeshFilter>();
				mesh = filter != null && filter.mesh != null ? filter.mesh : new Mesh();
			}
			Vector3 s = go.transform.lossyScale;
			Vector3 abs = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
			Bounds b = new Bounds();
			// Rotation is ignored here, unlike Unity, whose bounds enclose the rotated mesh.
			b.center = go.transform.position + Vector3.Scale(mesh.bounds.center, s);
			b.extents = Vector3.Scale(mesh.bounds.extents, abs);
			return b;
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;

		public virtual Bounds bounds { get { return Geometry.Bounds(gameObject, null); } }

		// Tests the ray against the collider's bounds.
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			// Only the box bounds are tested and hitInfo is left at its default, unlike Unity,
			// which fills in the hit point and distance.
			hitInfo = new RaycastHit();
			Bounds b = bounds;
			float near = 0, far = distance;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-7f)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) return false;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
				if (near > far) return false;
			}
			return true;
		}
	}

	public class BoxCollider : Collider
	{
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;

		public override Bounds bounds { get { return Geometry.Bounds(gameObject, sharedMesh); } }
	}

	public class Rigidbody : Component
	{
		public bool useGravity = true;
		public bool freezeRotation;
		/// <summary>
		/// Velocity and gravity are stored but never applied, unlike Unity's physics, which moves
		/// the body.
		/// </summary>
		public Vector3 velocity;
		public Vector3 angularVelocity;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }

		public void MovePosition(Vector3 position) { transform.position = position; }
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public float panLevel = 1;
		/// <summary>
		/// A settable field that stays true until Stop is called, unlike Unity's read-only
		/// isPlaying, which turns false when the clip ends.
		/// </summary>
		public bool isPlaying;

		public void Play()
		{
			isPlaying = true;
			Host.Print("sound: " + (clip == null ? "(none)" : clip.name) + (loop ? " (loop)" : "") + " on " + name);
		}

		public void Stop() { isPlaying = false; }
	}

	public class Animation : Behaviour
	{
		public List<string> played = new List<string>();

		public bool Play(string animation)
		{
			played.Add(animation);
			Host.Print("animation: " + animation + " on " + name);
			// Returns true for any name, unlike Unity, which returns false when no such clip
			// exists.
			return true;
		}

		internal override void OnCloned() { played = new List<string>(); }
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;
		public Color color = Color.grey;
	}

	public class Camera : Behaviour
	{
		// A top-down orthographic camera: screen x runs along world x, screen y along world z.
		public float orthographicSize = 5;

		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}

		float unitsPerPixel { get { return 2 * orthographicSize / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * unitsPerPixel, c.y - p.z, c.z + (p.y - Screen.height / 2f) * unitsPerPixel);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / unitsPerPixel + Screen.width / 2f, (p.z - c.z) / unitsPerPixel + Screen.height / 2f, c.y - p.y);
		}

		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), new Vector3(0, -1, 0)); }
	}

	public class TextAsset : Object
	{
		public string text = "";
		public override string ToString() { return text; }
	}

	public class Font : Object
	{
	}

	public class Texture : Object
	{
		public virtual int width { get { return 0; } }
		public virtual int height { get { return 0; } }
	}

	public class Texture2D : Texture
	{
		readonly int w, h;
		Color[] pixels;

		Texture2D() : this(1, 1) { }

		public Texture2D(int width, int height) { w = width; h = height; pixels = new Color[width * height]; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		public override int width { get { return w; } }
		public override int height { get { return h; } }

		public Color GetPixel(int x, int y) { return pixels[Math.Min(Math.Max(y, 0), h - 1) * w + Math.Min(Math.Max(x, 0), w - 1)]; }
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < w && y < h) pixels[y * w + x] = color; }
		public void Apply() { }

		// Reads from the screen; this plain renderer draws nothing, so the screen is blank (black).
		public void ReadPixels(Rect source, int destX, int destY) { ReadPixels(source, destX, destY, true); }

		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, Color.black);
		}

		// A real PNG: 8-bit RGBA, rows from the top, deflated by .NET's zlib.
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
				for (int y = h - 1; y >= 0; y--)
				{
					z.WriteByte(0);
					for (int x = 0; x < w; x++)
					{
						Color c = pixels[y * w + x];
						z.Write(new[] { Byte(c.r), Byte(c.g), Byte(c.b), Byte(c.a) }, 0, 4);
					}
				}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			Chunk(png, "IHDR", BigEndian(w).Concat(BigEndian(h)).Concat(new byte[] { 8, 6, 0, 0, 0 }).ToArray());
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte Byte(float f) { return (byte)Math.Round(Mathf.Clamp01(f) * 255); }
		static byte[] BigEndian(int v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] head = System.Text.Encoding.ASCII.GetBytes(type);
			s.Write(BigEndian(data.Length), 0, 4);
			s.Write(head, 0, 4);
			s.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in head.Concat(data))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			s.Write(BigEndian((int)~crc), 0, 4);
		}
	}
}
