// Stand-in for the Unity engine's WWW: reads file:// URLs and plain paths from disk at once, and fetches
// http(s) URLs with the framework's HTTP client (the default handler, so http_proxy is honoured) on a
// background task; the first isDone asked waits for the reply, so a request takes no game time. A folder <name>.unity3d or a zip of one gives
// an assetBundle; LoadFromCacheOrDownload keeps bundles in Caching by URL and version.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// A request for the contents of a URL.
	public class WWW : IDisposable
	{
		private static readonly HttpClient s_client = new HttpClient();

		private readonly string m_url;
		private volatile bool m_isDone;
		private Task m_task;
		private byte[] m_bytes = new byte[0];
		private string m_error;
		private string m_bundlePath;
		private bool m_bundleFromBytes;
		private AssetBundle m_bundle;
		private bool m_bundleMade;
		private Texture2D m_texture;

		/// GET of url.
		public WWW(string url)
		{
			m_url = url;
			Start(null);
		}

		/// POST of raw bytes to url.
		public WWW(string url, byte[] postData)
		{
			m_url = url;
			Start(delegate
			{
				ByteArrayContent content = new ByteArrayContent(postData ?? new byte[0]);
				content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
				return content;
			});
		}

		/// POST of a form to url.
		public WWW(string url, WWWForm form)
		{
			m_url = url;
			Start(form.CreateContent);
		}

		private WWW(string url, bool started)
		{
			m_url = url;
		}

		/// The asset bundle at url, from the cache when this version is there, else fetched and cached.
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			WWW www = new WWW(url, true);
			string versionFolder = Caching.VersionFolder(url, version);
			string cached = Caching.CachedBundlePath(versionFolder);
			if (cached != null)
			{
				www.m_bundlePath = cached;
				www.m_isDone = true;
				return www;
			}
			string local = LocalPath(url);
			if (local != null)
			{
				if (Directory.Exists(local) || File.Exists(local))
				{
					www.m_bundlePath = Caching.StoreCopy(versionFolder, local);
				}
				else
				{
					www.m_error = "Couldn't open file " + local;
				}
				www.m_isDone = true;
				return www;
			}
			www.m_task = Task.Run(delegate
			{
				www.Fetch(null);
				if (www.m_error == null)
				{
					if (AssetFiles.IsZip(www.m_bytes))
					{
						www.m_bundlePath = Caching.Store(versionFolder, BundleFileName(url), www.m_bytes);
					}
					else
					{
						www.m_error = "The downloaded data is not an asset bundle: " + url;
					}
				}
				www.m_isDone = true;
			});
			return www;
		}

		private void Start(Func<HttpContent> content)
		{
			string local = LocalPath(m_url);
			if (local == null)
			{
				m_task = Task.Run(delegate
				{
					Fetch(content);
					m_bundleFromBytes = true;
					m_isDone = true;
				});
				return;
			}
			if (Directory.Exists(local))
			{
				m_bundlePath = local;
			}
			else if (File.Exists(local))
			{
				m_bytes = File.ReadAllBytes(local);
				m_bundlePath = local;
			}
			else
			{
				m_error = "Couldn't open file " + local;
			}
			m_isDone = true;
		}

		/// Sends the request and keeps the reply's body; a failure or an error status sets error.
		private void Fetch(Func<HttpContent> content)
		{
			try
			{
				HttpRequestMessage request = new HttpRequestMessage(content == null ? HttpMethod.Get : HttpMethod.Post, m_url);
				if (content != null)
				{
					request.Content = content();
				}
				using (HttpResponseMessage response = s_client.SendAsync(request).GetAwaiter().GetResult())
				{
					m_bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
					if (!response.IsSuccessStatusCode)
					{
						m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				m_error = e.InnerException != null ? e.Message + " (" + e.InnerException.Message + ")" : e.Message;
			}
		}

		/// The local file path a file:// URL or a plain path names; null for other schemes.
		private static string LocalPath(string url)
		{
			if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
			{
				return new Uri(url).LocalPath;
			}
			return url.Contains("://") ? null : url;
		}

		/// The last part of the URL's path, to name the cached bundle file.
		private static string BundleFileName(string url)
		{
			string path = url.Split('?')[0].TrimEnd('/');
			string name = path.Substring(path.LastIndexOf('/') + 1);
			return name.Length > 0 ? name : "bundle.unity3d";
		}

		public string url
		{
			get { return m_url; }
		}

		/// True once the reply (or the failure) is in; asking waits for it.
		public bool isDone
		{
			get
			{
				// a request takes no game time: the first frame that asks waits for the reply
				if (!m_isDone && m_task != null)
				{
					m_task.Wait(TimeSpan.FromSeconds(30));
				}
				return m_isDone;
			}
		}

		/// 1 when done, else 0 (the size of a reply is not known before it is in).
		public float progress
		{
			get { return m_isDone ? 1f : 0f; }
		}

		/// Null on success, else what went wrong.
		public string error
		{
			get { return m_isDone ? m_error : null; }
		}

		/// The reply's body.
		public byte[] bytes
		{
			get { return m_isDone ? m_bytes : new byte[0]; }
		}

		/// The reply's body as UTF-8 text.
		public string text
		{
			get { return m_isDone ? AssetFiles.DecodeText(m_bytes) : string.Empty; }
		}

		/// The reply as an image (a PNG's size; 8 by 8 when the reply is not a PNG).
		public Texture2D texture
		{
			get
			{
				if (m_texture == null)
				{
					m_texture = new Texture2D(8, 8);
					m_texture.LoadImage(bytes);
				}
				return m_texture;
			}
		}

		/// The reply as an asset bundle, or null when it is none.
		public AssetBundle assetBundle
		{
			get
			{
				if (!m_isDone || m_bundleMade)
				{
					return m_bundle;
				}
				m_bundleMade = true;
				if (m_bundlePath != null)
				{
					m_bundle = AssetBundle.Open(m_bundlePath);
				}
				else if (m_bundleFromBytes && m_error == null)
				{
					m_bundle = AssetBundle.Open(m_bytes, Path.GetFileNameWithoutExtension(BundleFileName(m_url)));
				}
				if (m_bundle == null && m_error == null)
				{
					Debug.LogError("The asset bundle '" + m_url + "' can't be loaded: it is not a bundle folder or zip.");
				}
				return m_bundle;
			}
		}

		/// Lets the request go; an asset bundle already taken from it stays loaded.
		public void Dispose()
		{
		}

		/// Escapes a string for use in a URL (spaces become '+').
		public static string EscapeURL(string s)
		{
			return WebUtility.UrlEncode(s);
		}
	}
}
