// Stand-in for the Unity engine: assets, renderers, audio, cameras, lights, physics and images (no rendering or sound; bodies only move and fall).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public sealed class AudioClip : Object { }
	public sealed class Sprite : Object { }
	public sealed class Font : Object { }

	public sealed class Mesh : Object
	{
		public Bounds bounds { get; set; }
		public int blendShapeCount { get; set; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;

		public Material() { }

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
		}
	}

	public class Texture : Object
	{
		protected int w, h;
		public virtual int width { get { return w; } }
		public virtual int height { get { return h; } }
	}

	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

	public sealed class Texture2D : Texture
	{
		readonly Color[] pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }

		/// <summary>
		/// format and mipmap are ignored: every texture keeps RGBA colours, so an RGB24 texture
		/// here still keeps an alpha below 1 from SetPixel, while in Unity RGB24 has no alpha
		/// channel.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			w = width;
			h = height;
			pixels = new Color[width * height];
			for (int i = 0; i < pixels.Length; i++) pixels[i] = new Color(0, 0, 0, 1);
		}

		/// <summary>
		/// Out-of-range coordinates are always clamped to the edge, where Unity clamps or repeats
		/// them by the texture's wrap mode.
		/// </summary>
		public Color GetPixel(int x, int y)
		{
			x = Mathf.Clamp(x, 0, w - 1);
			y = Mathf.Clamp(y, 0, h - 1);
			return pixels[y * w + x];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < w && y < h) pixels[y * w + x] = color;
		}

		/// <summary>Reads the screen, which the renderer stand-in holds blank (black).</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					SetPixel(destX + x, destY + y, new Color(0, 0, 0, 1));
		}

		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			for (int y = h - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < w; x++)
				{
					Color c = pixels[y * w + x];
					raw.WriteByte(ToByte(c.r)); raw.WriteByte(ToByte(c.g)); raw.WriteByte(ToByte(c.b)); raw.WriteByte(ToByte(c.a));
				}
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			BigEndian(header, 0, (uint)w);
			BigEndian(header, 4, (uint)h);
			header[8] = 8; header[9] = 6;
			Chunk(png, "IHDR", header);
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Fastest, true)) raw.WriteTo(zs);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte ToByte(float v) { return (byte)Mathf.RoundToInt(Mathf.Clamp01(v) * 255); }

		static void BigEndian(byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] len = new byte[4];
			BigEndian(len, 0, (uint)data.Length);
			s.Write(len, 0, 4);
			byte[] body = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
			Array.Copy(data, 0, body, 4, data.Length);
			s.Write(body, 0, body.Length);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			byte[] tail = new byte[4];
			BigEndian(tail, 0, ~crc);
			s.Write(tail, 0, 4);
		}
	}

	public sealed class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }

		public RenderTexture(int width, int height, int depth) { w = width; h = height; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		/// <summary>
		/// sharedMaterial and sharedMaterials are separate fields here, while in Unity
		/// sharedMaterial is always the first entry of sharedMaterials.
		/// </summary>
		public Material sharedMaterial;
		public Material[] sharedMaterials = new Material[0];
		bool instanced;

		/// <summary>The renderer's own copy of its material, made on first access.</summary>
		public Material material
		{
			get
			{
				if (!instanced && sharedMaterial != null)
				{
					sharedMaterial = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
					instanced = true;
				}
				return sharedMaterial;
			}
			set { sharedMaterial = value; instanced = true; }
		}

		public Material[] materials
		{
			get
			{
				Material[] list = sharedMaterials.Length > 0 ? sharedMaterials : new[] { material };
				if (sharedMaterials.Length > 0 && !instanced)
				{
					for (int i = 0; i < list.Length; i++) list[i] = new Material(list[i]) { name = list[i].name + " (Instance)" };
					sharedMaterial = list[0];
					instanced = true;
				}
				return list;
			}
			set { sharedMaterials = value; sharedMaterial = value.Length > 0 ? value[0] : null; instanced = true; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
		public float[] blendShapeWeights = new float[0];

		public void SetBlendShapeWeight(int index, float value)
		{
			if (index >= blendShapeWeights.Length) Array.Resize(ref blendShapeWeights, index + 1);
			blendShapeWeights[index] = value;
		}

		public float GetBlendShapeWeight(int index) { return index < blendShapeWeights.Length ? blendShapeWeights[index] : 0; }
	}

	public sealed class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1f;
		public float volume = 1f;
		public bool loop;
		bool playing;

		public bool isPlaying { get { return playing; } }
		/// <summary>
		/// isPlaying stays true until Stop, since no clip ever ends here; in Unity it turns false
		/// when a clip that does not loop has finished.
		/// </summary>
		public void Play() { playing = clip != null; }
		public void Stop() { playing = false; }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public sealed class AudioListener : Behaviour
	{
		public static bool pause { get; set; }
		public static float volume { get; set; } = 1f;
	}

	public sealed class Camera : Behaviour
	{
		public RenderTexture targetTexture;

		/// <summary>Draws nothing: there is no renderer here.</summary>
		public void Render() { }
	}

	public sealed class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1f;
	}

	public sealed class Animator : Behaviour
	{
		public float speed = 1f;
		public Dictionary<string, object> parameters = new Dictionary<string, object>();

		/// <summary>
		/// Any parameter name is accepted and stored; Unity warns when the controller has no
		/// parameter of that name.
		/// </summary>
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
	}

	public sealed class Canvas : Behaviour { }

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);

		/// <summary>The world height of the box's top over a point, when the point lies within its horizontal extent.</summary>
		internal bool TopAt(Vector3 point, out float top)
		{
			Vector3 p = transform.InverseTransformPoint(point);
			top = transform.TransformPoint(new Vector3(p.x, center.y + size.y / 2, p.z)).y;
			return Mathf.Abs(p.x - center.x) <= size.x / 2 && Mathf.Abs(p.z - center.z) <= size.z / 2;
		}
	}

	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

	public sealed class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		public bool freezeRotation;
		public float mass = 1f;

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

		public void AddForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z), mode); }

		/// <summary>
		/// Velocity changes at once, while Unity adds forces during the next physics step. With
		/// force (10,0,0) and mass 2, Force mode adds 10 × 0.02 / 2 = 0.1 to velocity.x and Impulse
		/// adds 10 / 2 = 5.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.VelocityChange: velocity = velocity + force; break;
				case ForceMode.Impulse: velocity = velocity + force * (1f / mass); break;
				case ForceMode.Acceleration: velocity = velocity + force * Time.fixedDeltaTime; break;
				default: velocity = velocity + force * (Time.fixedDeltaTime / mass); break;
			}
		}

		public void AddRelativeForce(Vector3 force) { AddForce(transform.rotation * force, ForceMode.Force); }
	}

	public class Collision
	{
		readonly GameObject other;

		public Collision(GameObject other) { this.other = other; }

		public GameObject gameObject { get { return other; } }
	}

	public sealed class Physics
	{
		/// <summary>
		/// Fixed at Unity's default, with no Physics.gravity to change it and no per-body switch,
		/// so every body that is not kinematic falls.
		/// </summary>
		static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);

		/// <summary>One physics step: each body that is not kinematic moves by its velocity, gains gravity and stops falling on the top of the highest solid collider below it.</summary>
		internal static void Step(float dt)
		{
			List<Rigidbody> bodies = new List<Rigidbody>();
			List<BoxCollider> solids = new List<BoxCollider>();
			foreach (GameObject go in Host.ActiveObjects())
				foreach (Component c in go.components)
					if (c is Rigidbody rb && !rb.isKinematic && !rb.destroyed) bodies.Add(rb);
					else if (c is BoxCollider box && box.enabled && !box.isTrigger && !box.destroyed) solids.Add(box);
			foreach (Rigidbody rb in bodies)
			{
				rb.velocity = rb.velocity + gravity * dt;
				Vector3 from = rb.transform.position, to = from + rb.velocity * dt;
				float ground = float.NegativeInfinity;
				foreach (BoxCollider col in solids)
					if (col.transform.root != rb.transform.root && col.TopAt(to, out float top) && top <= from.y + 1e-3f && top > ground) ground = top;
				if (to.y <= ground) { to.y = ground; rb.velocity = new Vector3(rb.velocity.x, 0, rb.velocity.z); }
				if (to != from) rb.transform.position = to;
			}
		}

		/// <summary>The active, enabled colliders whose position lies within the radius (no shapes are simulated).</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			List<Collider> found = new List<Collider>();
			foreach (GameObject go in Host.ActiveObjects())
				foreach (Component c in go.components)
					if (c is Collider col && col.enabled && !c.destroyed && Vector3.Distance(go.transform.position, position) <= radius) found.Add(col);
			return found.ToArray();
		}
	}
}
