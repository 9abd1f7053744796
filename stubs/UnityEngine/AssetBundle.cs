// Stand-in for UnityEngine.AssetBundle: a zip archive whose files load as TextAssets named after them.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		readonly byte[] m_Data;

		AssetBundle(byte[] data) { m_Data = data; }

		// Null when the data is not an archive.
		internal static AssetBundle Open(byte[] data)
		{
			try
			{
				using (new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
					return new AssetBundle(data);
			}
			catch (InvalidDataException)
			{
				Debug.LogError("The asset bundle can't be loaded because it is not a bundle");
				return null;
			}
		}

		public Object[] LoadAll()
		{
			List<Object> assets = new List<Object>();
			using (ZipArchive zip = new ZipArchive(new MemoryStream(m_Data), ZipArchiveMode.Read))
				foreach (ZipArchiveEntry e in zip.Entries)
				{
					if (e.Name.Length == 0)
						continue;
					MemoryStream m = new MemoryStream();
					using (Stream s = e.Open())
						s.CopyTo(m);
					assets.Add(new TextAsset(Path.GetFileNameWithoutExtension(e.Name), m.ToArray()));
				}
			return assets.ToArray();
		}
	}
}
