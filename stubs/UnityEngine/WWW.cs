// Stand-in for UnityEngine.WWW: fetches http:// and file:// addresses at once (the same frames on every run),
// loopback hosts only.
using System;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public class WWW : YieldInstruction
	{
		static readonly HttpClient s_Http = new HttpClient();
		bool m_Done;
		byte[] m_Bytes;
		string m_Error;
		AssetBundle m_Bundle;

		public WWW(string url)
		{
			Fetch(url);
		}

		// The bundle comes from the file itself; the version is not needed for that.
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		void Fetch(string url)
		{
			try
			{
				Uri uri = new Uri(url);
				if (!uri.IsLoopback)
					m_Error = "blocked: not loopback";
				else if (uri.IsFile)
					m_Bytes = File.ReadAllBytes(uri.LocalPath);
				else
				{
					using (HttpResponseMessage r = s_Http.GetAsync(uri).Result)
					{
						m_Bytes = r.Content.ReadAsByteArrayAsync().Result;
						if (!r.IsSuccessStatusCode)
							m_Error = (int)r.StatusCode + " " + r.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				m_Error = (e.InnerException ?? e).Message;
			}
			m_Done = true;
		}

		public bool isDone { get { return m_Done; } }
		public string error { get { return m_Done ? m_Error : null; } }
		public byte[] bytes { get { return m_Done ? m_Bytes : null; } }

		public string text
		{
			get
			{
				if (bytes == null)
					return "";
				using (StreamReader r = new StreamReader(new MemoryStream(m_Bytes), Encoding.UTF8, true))
					return r.ReadToEnd();
			}
		}

		public void LoadImageIntoTexture(Texture2D tex)
		{
			if (bytes != null)
				tex.LoadImage(m_Bytes);
		}

		// Null while loading, after an error, or when the data is not a bundle.
		public AssetBundle assetBundle
		{
			get
			{
				if (m_Bundle == null && bytes != null && m_Error == null)
					m_Bundle = AssetBundle.Open(m_Bytes);
				return m_Bundle;
			}
		}

		public void Dispose()
		{
			m_Bytes = null;
		}
	}
}
