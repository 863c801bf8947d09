// Engine stand-in: textures with real pixels, text assets, Resources.Load and WWW for local files,
// only what the game's scripts call. PNG and JPEG are decoded by StbImageSharp, PNG is encoded by
// StbImageWriteSharp.
using System;
using System.Collections.Generic;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
	public enum TextureFormat
	{
		RGB24 = 3,
		ARGB32 = 5
	}

	public class Texture : Object
	{
		public virtual int width { get { return 0; } }
		public virtual int height { get { return 0; } }
	}

	/// <summary>
	/// Pixels are kept row by row from the bottom row up, as the engine addresses them; coordinates
	/// outside the texture wrap around.
	/// </summary>
	public class Texture2D : Texture
	{
		private int m_iWidth;
		private int m_iHeight;
		private Color[] m_Pixels;
		public TextureFormat format;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.format = format;
			Resize(width, height);
		}

		public override int width { get { return m_iWidth; } }
		public override int height { get { return m_iHeight; } }

		public bool Resize(int width, int height)
		{
			m_iWidth = width;
			m_iHeight = height;
			m_Pixels = new Color[width * height];
			return true;
		}

		public void Apply()
		{
		}

		private int Index(int x, int y)
		{
			x %= m_iWidth;
			y %= m_iHeight;
			if (x < 0) x += m_iWidth;
			if (y < 0) y += m_iHeight;
			return y * m_iWidth + x;
		}

		public Color GetPixel(int x, int y)
		{
			return m_Pixels[Index(x, y)];
		}

		public void SetPixel(int x, int y, Color color)
		{
			m_Pixels[Index(x, y)] = color;
		}

		public Color[] GetPixels(int miplevel)
		{
			return (Color[])m_Pixels.Clone();
		}

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight, int miplevel)
		{
			Color[] block = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					block[j * blockWidth + i] = GetPixel(x + i, y + j);
			return block;
		}

		public void SetPixels(Color[] colors, int miplevel)
		{
			Array.Copy(colors, m_Pixels, Math.Min(colors.Length, m_Pixels.Length));
		}

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors, int miplevel)
		{
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					SetPixel(x + i, y + j, colors[j * blockWidth + i]);
		}

		/// <summary>
		/// u and v run from 0 to 1 across the texture, pixel centres at half steps.
		/// </summary>
		public Color GetPixelBilinear(float u, float v)
		{
			float fx = u * m_iWidth - 0.5f;
			float fy = v * m_iHeight - 0.5f;
			int x0 = (int)Math.Floor(fx);
			int y0 = (int)Math.Floor(fy);
			float tx = fx - x0;
			float ty = fy - y0;
			Color c00 = GetPixel(x0, y0), c10 = GetPixel(x0 + 1, y0);
			Color c01 = GetPixel(x0, y0 + 1), c11 = GetPixel(x0 + 1, y0 + 1);
			return Mix(Mix(c00, c10, tx), Mix(c01, c11, tx), ty);
		}

		private static Color Mix(Color a, Color b, float t)
		{
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}

		/// <summary>
		/// Replaces size and pixels with the decoded PNG or JPEG; false when the bytes do not decode.
		/// </summary>
		public bool LoadImage(byte[] data)
		{
			ImageResult image;
			try
			{
				image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			}
			catch (Exception)
			{
				return false;
			}
			if (image == null) return false;
			Resize(image.Width, image.Height);
			for (int y = 0; y < image.Height; y++)
			{
				for (int x = 0; x < image.Width; x++)
				{
					int o = ((image.Height - 1 - y) * image.Width + x) * 4;
					m_Pixels[y * image.Width + x] = new Color(image.Data[o] / 255f, image.Data[o + 1] / 255f, image.Data[o + 2] / 255f, image.Data[o + 3] / 255f);
				}
			}
			return true;
		}

		public byte[] EncodeToPNG()
		{
			byte[] data = new byte[m_iWidth * m_iHeight * 4];
			for (int y = 0; y < m_iHeight; y++)
			{
				for (int x = 0; x < m_iWidth; x++)
				{
					Color c = m_Pixels[y * m_iWidth + x];
					int o = ((m_iHeight - 1 - y) * m_iWidth + x) * 4;
					data[o] = ToByte(c.r);
					data[o + 1] = ToByte(c.g);
					data[o + 2] = ToByte(c.b);
					data[o + 3] = ToByte(c.a);
				}
			}
			using (MemoryStream stream = new MemoryStream())
			{
				new ImageWriter().WritePng(data, m_iWidth, m_iHeight, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
				return stream.ToArray();
			}
		}

		private static byte ToByte(float f)
		{
			return (byte)Math.Round(Math.Clamp(f, 0f, 1f) * 255f);
		}
	}

	public class TextAsset : Object
	{
		public string text;
		public byte[] bytes;
	}

	/// <summary>
	/// Loads from the folder Resources beside the program: name.txt or name.bytes as a TextAsset,
	/// name.png as a Texture2D, else null. A name loads once and is then shared, as in the engine.
	/// </summary>
	public static class Resources
	{
		private static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

		public static Object Load(string name)
		{
			Object loaded;
			if (s_Loaded.TryGetValue(name, out loaded)) return loaded;
			string path = Path.Combine(AppContext.BaseDirectory, "Resources", name);
			foreach (string ext in new[] { ".txt", ".bytes" })
			{
				if (loaded == null && File.Exists(path + ext))
				{
					byte[] bytes = File.ReadAllBytes(path + ext);
					loaded = new TextAsset { name = name, bytes = bytes, text = System.Text.Encoding.UTF8.GetString(bytes) };
				}
			}
			if (loaded == null && File.Exists(path + ".png"))
			{
				Texture2D tex = new Texture2D(1, 1);
				tex.LoadImage(File.ReadAllBytes(path + ".png"));
				tex.name = name;
				loaded = tex;
			}
			if (loaded != null) s_Loaded[name] = loaded;
			return loaded;
		}
	}

	/// <summary>
	/// Only file:// addresses: the file is read at once.
	/// </summary>
	public class WWW
	{
		private readonly byte[] m_Bytes;
		private readonly long m_lFrame;

		public WWW(string url)
		{
			string path = url.StartsWith("file://") ? url.Substring(7) : url;
			m_Bytes = File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
			m_lFrame = PlayerLoop.s_lFrame;
		}

		/// <summary>
		/// A load finishes in the frame after the one that started it.
		/// </summary>
		public bool isDone { get { return PlayerLoop.s_lFrame > m_lFrame; } }

		/// <summary>
		/// A new texture on every read; the engine's 8x8 texture while loading or when the bytes
		/// are no image.
		/// </summary>
		public Texture2D texture
		{
			get
			{
				Texture2D tex = new Texture2D(8, 8);
				if (!isDone || !tex.LoadImage(m_Bytes)) tex.Resize(8, 8);
				return tex;
			}
		}
	}
}
