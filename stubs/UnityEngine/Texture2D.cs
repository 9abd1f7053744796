// Stand-in for UnityEngine.Texture2D: keeps the PNG it was loaded from and reads its size.
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Texture2D : Texture
	{
		static readonly byte[] s_Signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
		byte[] m_Png;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		// Reads the width and height from the PNG header; other data is refused as the engine does.
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24)
				return false;
			for (int i = 0; i < 8; i++)
				if (data[i] != s_Signature[i])
					return false;
			width = BigEndian(data, 16);
			height = BigEndian(data, 20);
			m_Png = (byte[])data.Clone();
			return true;
		}

		// The loaded PNG, or a blank (transparent) one of this size.
		public byte[] EncodeToPNG()
		{
			if (m_Png != null)
				return (byte[])m_Png.Clone();
			MemoryStream pixels = new MemoryStream();
			using (ZLibStream z = new ZLibStream(pixels, CompressionLevel.Optimal, true))
				z.Write(new byte[(width * 4 + 1) * height]);
			MemoryStream png = new MemoryStream();
			png.Write(s_Signature);
			byte[] header = new byte[13];
			PutBigEndian(header, 0, width);
			PutBigEndian(header, 4, height);
			header[8] = 8;
			header[9] = 6;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", pixels.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] body = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++)
				body[i] = (byte)type[i];
			data.CopyTo(body, 4);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			byte[] word = new byte[4];
			PutBigEndian(word, 0, data.Length);
			s.Write(word);
			s.Write(body);
			PutBigEndian(word, 0, (int)~crc);
			s.Write(word);
		}

		static int BigEndian(byte[] b, int at)
		{
			return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3];
		}

		static void PutBigEndian(byte[] b, int at, int value)
		{
			for (int i = 0; i < 4; i++)
				b[at + i] = (byte)(value >> (24 - 8 * i));
		}
	}
}
