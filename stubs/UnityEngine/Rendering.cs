// Stand-in for the engine (UnityEngine): cameras, renderers, meshes and textures. The renderer
// itself is not rebuilt: a camera's render is blank.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public RenderTexture targetTexture;

		// The enabled camera tagged MainCamera.
		public static Camera main
		{
			get
			{
				return EngineHost.SceneObjects().Where(g => g.activeInHierarchy && g.tag == "MainCamera")
					.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
			}
		}

		public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
		public float aspect { get { return (float)pixelWidth / pixelHeight; } }

		public void Render()
		{
			if (targetTexture != null) targetTexture.pixels = new byte[targetTexture.width * targetTexture.height * 4];
		}

		// Through the field of view, from the camera's position.
		public Ray ScreenPointToRay(Vector3 pos)
		{
			float tan = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
			float x = (pos.x / pixelWidth * 2f - 1f) * tan * aspect;
			float y = (pos.y / pixelHeight * 2f - 1f) * tan;
			return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1f));
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Material() { }
		public Material(string name) { this.name = name; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[1];
		public Material sharedMaterial { get { return sharedMaterials[0]; } set { sharedMaterials = new[] { value }; } }
		[NonSerialized] bool instanced;

		// Reading it gives this renderer its own copy, as the engine does.
		public Material material
		{
			get
			{
				if (!instanced && sharedMaterial != null) sharedMaterial = new Material(sharedMaterial.name + " (Instance)") { color = sharedMaterial.color };
				instanced = true;
				return sharedMaterial;
			}
			set { sharedMaterial = value; instanced = true; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];

		public Mesh() { }
		public Mesh(string name) { this.name = name; }

		// Vertices go through each instance's matrix; triangles are renumbered after them.
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
		{
			List<Vector3> verts = new List<Vector3>();
			List<int> tris = new List<int>();
			foreach (CombineInstance ci in combine)
			{
				int offset = verts.Count;
				verts.AddRange(ci.mesh.vertices.Select(v => useMatrices ? ci.transform.MultiplyPoint3x4(v) : v));
				tris.AddRange(ci.mesh.triangles.Select(t => t + offset));
			}
			vertices = verts.ToArray();
			triangles = tris.ToArray();
		}
	}

	public struct CombineInstance
	{
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh
		{
			get { if (sharedMesh == null) sharedMesh = new Mesh(); return sharedMesh; }
			set { sharedMesh = value; }
		}
	}

	public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class RenderTexture : Object
	{
		public static RenderTexture active;
		public int width, height;
		internal byte[] pixels;

		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
			pixels = new byte[width * height * 4];
		}
	}

	public class Texture2D : Object
	{
		public int width, height;
		byte[] pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		/// <summary>
		/// This stub ignores format and mipChain and always keeps four bytes per pixel, where
		/// Unity's RGB24 would use three.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			this.width = width;
			this.height = height;
			pixels = new byte[width * height * 4];
		}

		// Copies from the active render texture, or from the screen, which is blank here.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			RenderTexture rt = RenderTexture.active;
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
				{
					int sx = (int)source.x + x, sy = (int)source.y + y, dx = destX + x, dy = destY + y;
					if (dx >= width || dy >= height) continue;
					for (int c = 0; c < 4; c++)
						pixels[(dy * width + dx) * 4 + c] = rt != null && sx < rt.width && sy < rt.height ? rt.pixels[(sy * rt.width + sx) * 4 + c] : (byte)0;
				}
		}

		/// <summary>
		/// Empty in this stub, where Unity uploads the pixels to the GPU.
		/// </summary>
		public void Apply() { }

		// An RGBA PNG, rows top first.
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			for (int y = height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				raw.Write(pixels, y * width * 4, width * 4);
			}
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			byte[] header = new byte[13];
			BigEndian(header, 0, (uint)width);
			BigEndian(header, 4, (uint)height);
			header[8] = 8;
			header[9] = 6;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void BigEndian(byte[] b, int at, uint v)
		{
			b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] b = new byte[12 + data.Length];
			BigEndian(b, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++) b[4 + i] = (byte)type[i];
			Array.Copy(data, 0, b, 8, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= b[i];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			BigEndian(b, 8 + data.Length, ~crc);
			s.Write(b, 0, b.Length);
		}
	}

	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[2];
		public float startWidth, endWidth;

		public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public Vector3 GetPosition(int index) { return positions[index]; }
	}

	public class Animator : Behaviour
	{
		[NonSerialized] Dictionary<string, object> parameters = new Dictionary<string, object>();

		/// <summary>
		/// Any name is accepted and stored in this stub, while Unity warns when the controller has
		/// no such parameter.
		/// </summary>
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) ? (float)v : 0f; }
		public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class Sprite : Object
	{
		public Sprite() { }
		public Sprite(string name) { this.name = name; }
	}
}
