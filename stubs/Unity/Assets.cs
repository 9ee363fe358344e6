// Stand-in for the Unity engine: assets (Texture2D with pixels in memory and PNG through StbImageSharp /
// StbImageWriteSharp, Sprite, Material, Shader, AudioClip, AnimationClip, WWW on local files).
using System;
using System.IO;

namespace UnityEngine
{
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

	public class Texture : Object { }

	// Pixels are held as Color[] with (0,0) at the bottom-left, as in Unity, with 8-bit values.
	public sealed class Texture2D : Texture
	{
		int m_Width, m_Height;
		Color[] m_Pixels;
		TextureFormat m_Format;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			m_Format = textureFormat;
			m_Width = width; m_Height = height;
			m_Pixels = new Color[width * height];
			var grey = Quantize(new Color(205f / 255f, 205f / 255f, 205f / 255f, 205f / 255f));
			for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = grey;
		}

		public int width { get { return m_Width; } }
		public int height { get { return m_Height; } }

		static byte B(float v) { return (byte)Math.Round(Mathf.Clamp01(v) * 255f); }
		static float Q(float v) { return B(v) / 255f; }
		Color Quantize(Color c) { return new Color(Q(c.r), Q(c.g), Q(c.b), m_Format == TextureFormat.RGB24 ? 1f : Q(c.a)); }
		static int Wrap(int v, int size) { v %= size; return v < 0 ? v + size : v; }

		public Color GetPixel(int x, int y)
		{
			return m_Pixels[Wrap(y, m_Height) * m_Width + Wrap(x, m_Width)];
		}
		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
			m_Pixels[y * m_Width + x] = Quantize(color);
		}
		public Color[] GetPixels() { return (Color[])m_Pixels.Clone(); }
		public void SetPixels(Color[] colors)
		{
			if (colors == null || colors.Length < m_Pixels.Length) throw new ArgumentException("Array size must be at least width*height");
			for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = Quantize(colors[i]);
		}
		public void Apply() { }

		// PNG bytes; the texture takes the picture's size and RGBA32.
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length == 0) return false;
			StbImageSharp.ImageResult img;
			try { img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
			catch (Exception) { return false; }
			if (img == null || img.Data == null) return false;
			m_Format = TextureFormat.RGBA32;
			m_Width = img.Width; m_Height = img.Height;
			m_Pixels = new Color[m_Width * m_Height];
			var d = img.Data;
			for (int y = 0; y < m_Height; y++)
			{
				int src = (m_Height - 1 - y) * m_Width * 4, dst = y * m_Width;
				for (int x = 0; x < m_Width; x++, src += 4)
					m_Pixels[dst + x] = new Color(d[src] / 255f, d[src + 1] / 255f, d[src + 2] / 255f, d[src + 3] / 255f);
			}
			return true;
		}
		byte[] TopDownRGBA()
		{
			var b = new byte[m_Width * m_Height * 4];
			for (int y = 0; y < m_Height; y++)
			{
				int src = (m_Height - 1 - y) * m_Width, dst = y * m_Width * 4;
				for (int x = 0; x < m_Width; x++, dst += 4)
				{
					Color c = m_Pixels[src + x];
					b[dst] = B(c.r); b[dst + 1] = B(c.g); b[dst + 2] = B(c.b); b[dst + 3] = B(c.a);
				}
			}
			return b;
		}
		public byte[] EncodeToPNG()
		{
			using (var ms = new MemoryStream())
			{
				new StbImageWriteSharp.ImageWriter().WritePng(TopDownRGBA(), m_Width, m_Height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
				return ms.ToArray();
			}
		}
	}
	public sealed class Sprite : Object
	{
		Texture2D m_Texture;
		Rect m_Rect;
		Sprite() { }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			if (texture == null) throw new ArgumentNullException("texture");
			return new Sprite { m_Texture = texture, m_Rect = rect };
		}
		public Texture2D texture { get { return m_Texture; } }
		public Rect rect { get { return m_Rect; } }
	}

	public sealed class Shader : Object
	{
		Shader() { }
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	// No shader behind it: a name and a main texture.
	public class Material : Object
	{
		public Material(Shader shader) { }
		public Material(Material source) { name = source.name; mainTexture = source.mainTexture; }
		public Texture mainTexture { get; set; }
	}

	// Host assets: a name and a length; nothing is heard (AudioSource prints the plays).
	public sealed class AudioClip : Object
	{
		float m_Length;
		public AudioClip(string name, float length) { this.name = name; m_Length = length; }
		public float length { get { return m_Length; } }
	}

	// Host assets: a name and a length (no curves).
	public sealed class AnimationClip : Object
	{
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
		public float length { get; }
	}

	// Reads a local file at once (isDone is true straight away); a missing file gives an error and no texture.
	public class WWW
	{
		byte[] m_Bytes;
		public WWW(string url) { if (File.Exists(url)) m_Bytes = File.ReadAllBytes(url); }
		public bool isDone { get { return true; } }
		public string error { get { return m_Bytes == null ? "not found" : null; } }
		public void Dispose() { m_Bytes = null; }
		public Texture2D texture
		{
			get
			{
				if (m_Bytes == null) return null;
				var t = new Texture2D(2, 2);
				return t.LoadImage(m_Bytes) ? t : null;
			}
		}
	}
}
