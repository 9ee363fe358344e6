// Stand-in for the Unity engine: assets (Texture2D with pixels in memory and PNG through StbImageSharp /
// StbImageWriteSharp, Sprite, Material, Shader, AudioClip, AnimationClip, WWW on local files).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum TextureFormat
	{
		Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, R16 = 9, DXT1 = 10, DXT5 = 12,
		RGBA4444 = 13, BGRA32 = 14, RHalf = 15, RGHalf = 16, RGBAHalf = 17, RFloat = 18, RGFloat = 19, RGBAFloat = 20,
		R8 = 63, RG16 = 62,
	}
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }

	public class Texture : Object
	{
		public virtual int width { get { return 0; } set { } }
		public virtual int height { get { return 0; } set { } }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
		public int anisoLevel { get; set; } = 1;
		public float mipMapBias { get; set; }
	}

	// Pixels are held as Color[] with (0,0) at the bottom-left, as in Unity. 8-bit formats keep 8-bit values.
	public sealed class Texture2D : Texture
	{
		int m_Width, m_Height;
		Color[] m_Pixels;
		TextureFormat m_Format;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height, textureFormat, mipChain, false) { }
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
		{
			m_Format = textureFormat;
			Alloc(width, height);
		}
		void Alloc(int w, int h)
		{
			if (w < 0 || h < 0) throw new UnityException("Failed to create texture because of invalid parameters.");
			m_Width = w; m_Height = h;
			m_Pixels = new Color[w * h];
			var grey = Quantize(new Color(205f / 255f, 205f / 255f, 205f / 255f, 205f / 255f));
			for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = grey;
		}
		internal Texture2D Copy()
		{
			var t = new Texture2D(0, 0, m_Format, false);
			t.m_Width = m_Width; t.m_Height = m_Height;
			t.m_Pixels = (Color[])m_Pixels.Clone();
			t.filterMode = filterMode; t.wrapMode = wrapMode;
			return t;
		}

		public override int width { get { return m_Width; } set { } }
		public override int height { get { return m_Height; } set { } }
		public TextureFormat format { get { return m_Format; } }
		public int mipmapCount { get { return 1; } }
		public bool isReadable { get { return true; } }
		public static Texture2D whiteTexture { get { var t = new Texture2D(4, 4); t.Fill(Color.white); return t; } }
		public static Texture2D blackTexture { get { var t = new Texture2D(4, 4); t.Fill(Color.black); return t; } }
		void Fill(Color c) { for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = c; }

		bool EightBit { get { return m_Format != TextureFormat.RGBAFloat && m_Format != TextureFormat.RGBAHalf && m_Format != TextureFormat.RFloat && m_Format != TextureFormat.RHalf && m_Format != TextureFormat.RGFloat && m_Format != TextureFormat.RGHalf; } }
		static float Q(float v) { return (float)Math.Round(Mathf.Clamp01(v) * 255f) / 255f; }
		Color Quantize(Color c)
		{
			if (EightBit) c = new Color(Q(c.r), Q(c.g), Q(c.b), Q(c.a));
			if (m_Format == TextureFormat.RGB24 || m_Format == TextureFormat.RGB565) c.a = 1f;
			if (m_Format == TextureFormat.Alpha8) { c.r = 1f; c.g = 1f; c.b = 1f; }
			return c;
		}
		int Wrap(int v, int size)
		{
			if (size <= 0) return 0;
			if (wrapMode == TextureWrapMode.Repeat) { v %= size; if (v < 0) v += size; return v; }
			return v < 0 ? 0 : (v >= size ? size - 1 : v);
		}

		public Color GetPixel(int x, int y)
		{
			if (m_Pixels.Length == 0) return Color.clear;
			return m_Pixels[Wrap(y, m_Height) * m_Width + Wrap(x, m_Width)];
		}
		public Color GetPixel(int x, int y, int mipLevel) { return GetPixel(x, y); }
		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
			m_Pixels[y * m_Width + x] = Quantize(color);
		}
		public void SetPixel(int x, int y, Color color, int mipLevel) { SetPixel(x, y, color); }
		public Color GetPixelBilinear(float u, float v)
		{
			float fx = u * m_Width - 0.5f, fy = v * m_Height - 0.5f;
			int x0 = (int)Math.Floor(fx), y0 = (int)Math.Floor(fy);
			float tx = fx - x0, ty = fy - y0;
			Color a = Color.LerpUnclamped(GetPixel(x0, y0), GetPixel(x0 + 1, y0), tx);
			Color b = Color.LerpUnclamped(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), tx);
			return Color.LerpUnclamped(a, b, ty);
		}
		public Color[] GetPixels() { return (Color[])m_Pixels.Clone(); }
		public Color[] GetPixels(int miplevel) { return GetPixels(); }
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			if (x < 0 || y < 0 || x + blockWidth > m_Width || y + blockHeight > m_Height) throw new ArgumentException("Texture rectangle is out of bounds");
			var r = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				Array.Copy(m_Pixels, (y + j) * m_Width + x, r, j * blockWidth, blockWidth);
			return r;
		}
		public void SetPixels(Color[] colors) { SetPixels(0, 0, m_Width, m_Height, colors); }
		public void SetPixels(Color[] colors, int miplevel) { SetPixels(colors); }
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			if (colors == null || colors.Length < blockWidth * blockHeight) throw new ArgumentException("Array size must be at least width*height");
			if (x < 0 || y < 0 || x + blockWidth > m_Width || y + blockHeight > m_Height) throw new ArgumentException("Texture rectangle is out of bounds");
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					m_Pixels[(y + j) * m_Width + x + i] = Quantize(colors[j * blockWidth + i]);
		}
		public Color32[] GetPixels32()
		{
			var r = new Color32[m_Pixels.Length];
			for (int i = 0; i < r.Length; i++) r[i] = m_Pixels[i];
			return r;
		}
		public void SetPixels32(Color32[] colors)
		{
			if (colors == null || colors.Length < m_Pixels.Length) throw new ArgumentException("Array size must be at least width*height");
			for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = Quantize(colors[i]);
		}
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
		public bool Resize(int width, int height) { Alloc(width, height); return true; }
		public bool Resize(int width, int height, TextureFormat format, bool hasMipMap) { m_Format = format; Alloc(width, height); return true; }
		public bool Reinitialize(int width, int height) { return Resize(width, height); }

		// PNG or JPG bytes; the texture takes the picture's size and RGBA32.
		public bool LoadImage(byte[] data) { return LoadImage(data, false); }
		public bool LoadImage(byte[] data, bool markNonReadable)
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
					b[dst] = Color32.B(c.r); b[dst + 1] = Color32.B(c.g); b[dst + 2] = Color32.B(c.b); b[dst + 3] = Color32.B(c.a);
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
		public byte[] EncodeToJPG() { return EncodeToJPG(75); }
		public byte[] EncodeToJPG(int quality)
		{
			using (var ms = new MemoryStream())
			{
				new StbImageWriteSharp.ImageWriter().WriteJpg(TopDownRGBA(), m_Width, m_Height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms, quality);
				return ms.ToArray();
			}
		}
	}

	public static class ImageConversion
	{
		public static bool LoadImage(Texture2D tex, byte[] data) { return tex.LoadImage(data); }
		public static bool LoadImage(Texture2D tex, byte[] data, bool markNonReadable) { return tex.LoadImage(data, markNonReadable); }
		public static byte[] EncodeToPNG(Texture2D tex) { return tex.EncodeToPNG(); }
		public static byte[] EncodeToJPG(Texture2D tex) { return tex.EncodeToJPG(); }
		public static byte[] EncodeToJPG(Texture2D tex, int quality) { return tex.EncodeToJPG(quality); }
	}

	public enum SpriteMeshType { FullRect = 0, Tight = 1 }
	public sealed class Sprite : Object
	{
		Texture2D m_Texture;
		Rect m_Rect;
		Vector2 m_Pivot;
		float m_PixelsPerUnit = 100f;
		Sprite() { }
		// pivot is normalized (0..1) as in Unity; sprite.pivot returns it in pixels.
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			if (texture == null) throw new ArgumentNullException("texture");
			return new Sprite { m_Texture = texture, m_Rect = rect, m_Pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), m_PixelsPerUnit = pixelsPerUnit };
		}
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude) { return Create(texture, rect, pivot, pixelsPerUnit); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType) { return Create(texture, rect, pivot, pixelsPerUnit); }
		public Texture2D texture { get { return m_Texture; } }
		public Rect rect { get { return m_Rect; } }
		public Rect textureRect { get { return m_Rect; } }
		public Vector2 pivot { get { return m_Pivot; } }
		public float pixelsPerUnit { get { return m_PixelsPerUnit; } }
	}

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
		Shader() { }
		public static Shader Find(string name)
		{
			Shader s;
			if (!s_Shaders.TryGetValue(name ?? "", out s)) { s = new Shader(); s.name = name ?? ""; s_Shaders[s.name] = s; }
			return s;
		}
		public static int PropertyToID(string name) { return name == null ? 0 : name.GetHashCode(); }
	}

	// No shader behind it: a name, a main texture, a colour and named properties.
	public class Material : Object
	{
		[NonSerialized] Dictionary<string, object> m_Props = new Dictionary<string, object>();
		public Shader shader { get; set; }
		public Vector2 mainTextureOffset { get; set; }
		public Vector2 mainTextureScale { get; set; } = Vector2.one;
		public int renderQueue { get; set; } = 2000;

		public Material() { color = Color.white; }
		public Material(Shader shader) : this() { this.shader = shader; }
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
			renderQueue = source.renderQueue;
			m_Props = new Dictionary<string, object>(source.m_Props);
		}
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public bool HasProperty(string name) { return m_Props.ContainsKey(name); }
		public void SetTexture(string name, Texture value) { m_Props[name] = value; }
		public Texture GetTexture(string name) { object v; return m_Props.TryGetValue(name, out v) ? v as Texture : null; }
		public void SetColor(string name, Color value) { m_Props[name] = value; }
		public Color GetColor(string name) { object v; return m_Props.TryGetValue(name, out v) && v is Color c ? c : Color.clear; }
		public void SetFloat(string name, float value) { m_Props[name] = value; }
		public float GetFloat(string name) { object v; return m_Props.TryGetValue(name, out v) && v is float f ? f : 0f; }
		public void SetInt(string name, int value) { SetFloat(name, value); }
		public int GetInt(string name) { return (int)GetFloat(name); }
		public void SetVector(string name, Vector4 value) { m_Props[name] = value; }
		public Vector4 GetVector(string name) { object v; return m_Props.TryGetValue(name, out v) && v is Vector4 f ? f : Vector4.zero; }
		public void CopyPropertiesFromMaterial(Material m) { m_Props = new Dictionary<string, object>(m.m_Props); }
	}

	// Host assets: a name and a length; nothing is heard (AudioSource prints the plays).
	public sealed class AudioClip : Object
	{
		float m_Length;
		int m_Frequency = 44100, m_Channels = 1;
		public AudioClip(string name, float length) { this.name = name; m_Length = length; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			var c = new AudioClip(name, frequency > 0 ? (float)lengthSamples / frequency : 0f);
			c.m_Frequency = frequency; c.m_Channels = channels;
			return c;
		}
		public float length { get { return m_Length; } }
		public int frequency { get { return m_Frequency; } }
		public int channels { get { return m_Channels; } }
		public int samples { get { return (int)(m_Length * m_Frequency); } }
		public bool LoadAudioData() { return true; }
	}

	// Host assets: a name and a length (no curves).
	public sealed class AnimationClip : Object
	{
		public AnimationClip() { }
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
		public float length { get; set; }
		public bool legacy { get; set; } = true;
		public WrapMode wrapMode { get; set; }
		public float frameRate { get; set; } = 60f;
	}

	// Reads local files at once (isDone is true straight away); a missing file gives an error and no texture.
	public class WWW : IDisposable
	{
		readonly string m_Url;
		byte[] m_Bytes;
		string m_Error;
		public WWW(string url)
		{
			m_Url = url;
			string path = url ?? "";
			if (path.StartsWith("file://")) path = path.Substring(7);
			else if (path.StartsWith("jar:file://")) path = path.Substring(11);
			try
			{
				if (File.Exists(path)) m_Bytes = File.ReadAllBytes(path);
				else m_Error = "Couldn't open file " + path;
			}
			catch (Exception e) { m_Error = e.Message; }
		}
		public string url { get { return m_Url; } }
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public string error { get { return m_Error; } }
		public byte[] bytes { get { return m_Bytes ?? new byte[0]; } }
		public int bytesDownloaded { get { return m_Bytes == null ? 0 : m_Bytes.Length; } }
		public string text { get { return m_Bytes == null ? "" : System.Text.Encoding.UTF8.GetString(m_Bytes); } }
		public Texture2D texture
		{
			get
			{
				if (m_Bytes == null) return null;
				var t = new Texture2D(2, 2);
				return t.LoadImage(m_Bytes) ? t : null;
			}
		}
		public Texture2D textureNonReadable { get { return texture; } }
		public void LoadImageIntoTexture(Texture2D tex) { if (m_Bytes != null) tex.LoadImage(m_Bytes); }
		public void Dispose() { }
	}
}
