// Stand-in for the Unity engine's Texture2D: a 2D image that keeps its size and state; its pixels are
// blank (there is no screen to read and nothing is drawn), and it encodes to a valid PNG of that size.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	/// A 2D image.
	public class Texture2D : Texture
	{
		private TextureFormat m_format = TextureFormat.RGBA32;

		public Texture2D(int width, int height)
		{
			m_width = width;
			m_height = height;
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			m_width = width;
			m_height = height;
			m_format = format;
		}

		public TextureFormat format
		{
			get { return m_format; }
		}

		/// Copies screen pixels into the texture: the stand-in has no screen, so the pixels stay blank.
		public void ReadPixels(Rect source, int destX, int destY)
		{
		}

		/// Uploads the pixels to the graphics card: nothing to do here.
		public void Apply()
		{
		}

		/// Takes the size of a PNG image; false (and no change) when the bytes are not a PNG.
		public bool LoadImage(byte[] data)
		{
			int w, h;
			if (!AssetFiles.ReadPngSize(data, out w, out h))
			{
				return false;
			}
			m_width = w;
			m_height = h;
			m_format = TextureFormat.RGBA32;
			return true;
		}

		/// A PNG file of the texture's size (blank pixels).
		public byte[] EncodeToPNG()
		{
			int w = Math.Max(1, m_width), h = Math.Max(1, m_height);
			bool alpha = m_format != TextureFormat.RGB24;
			int bpp = alpha ? 4 : 3;
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] ihdr = new byte[13];
			WriteBigEndian(ihdr, 0, w);
			WriteBigEndian(ihdr, 4, h);
			ihdr[8] = 8;
			ihdr[9] = (byte)(alpha ? 6 : 2);
			WriteChunk(png, "IHDR", ihdr);
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Fastest, true))
			{
				byte[] row = new byte[1 + w * bpp];
				for (int y = 0; y < h; y++)
				{
					z.Write(row, 0, row.Length);
				}
			}
			WriteChunk(png, "IDAT", raw.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		private static void WriteBigEndian(byte[] buffer, int offset, int value)
		{
			buffer[offset] = (byte)(value >> 24);
			buffer[offset + 1] = (byte)(value >> 16);
			buffer[offset + 2] = (byte)(value >> 8);
			buffer[offset + 3] = (byte)value;
		}

		private static void WriteChunk(Stream output, string type, byte[] data)
		{
			byte[] header = new byte[8];
			WriteBigEndian(header, 0, data.Length);
			for (int i = 0; i < 4; i++)
			{
				header[4 + i] = (byte)type[i];
			}
			output.Write(header, 0, 8);
			output.Write(data, 0, data.Length);
			uint crc = Crc32(0xFFFFFFFFu, header, 4, 4);
			crc = Crc32(crc, data, 0, data.Length) ^ 0xFFFFFFFFu;
			byte[] tail = new byte[4];
			WriteBigEndian(tail, 0, (int)crc);
			output.Write(tail, 0, 4);
		}

		private static uint Crc32(uint crc, byte[] data, int offset, int count)
		{
			for (int i = offset; i < offset + count; i++)
			{
				crc ^= data[i];
				for (int k = 0; k < 8; k++)
				{
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
				}
			}
			return crc;
		}
	}
}
