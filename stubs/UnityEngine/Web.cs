// Stand-in for Unity's WWW (a real HTTP request through System.Net.Http, to this machine's game server for other hosts, waited on as a coroutine) and AssetBundle (holds no assets).
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		readonly bool wantsBundle;
		volatile bool done;
		byte[] data = new byte[0];
		string failure;
		AssetBundle bundle;

		public string url { get; private set; }
		public override bool keepWaiting { get { return !done; } }
		public bool isDone { get { return done; } }
		public string error { get { return done ? failure : null; } }
		// A bundle downloaded without error opens as an empty AssetBundle.
		public AssetBundle assetBundle
		{
			get
			{
				if (!done || failure != null || !wantsBundle) return null;
				return bundle ?? (bundle = new AssetBundle { name = Path.GetFileNameWithoutExtension(new Uri(url).AbsolutePath) });
			}
		}

		WWW(string url, bool bundle)
		{
			this.url = url;
			wantsBundle = bundle;
			Task.Run(() => Fetch(url));
		}

		// The game's content hosts are out of reach here: a request to another host than the game server's goes, with its
		// path, to the content route of the game server that the setting GAME_SERVER_URL names.
		static Uri OnThisMachine(string address)
		{
			Uri uri = new Uri(address);
			string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
			if (uri.IsFile || string.IsNullOrEmpty(server) || uri.Authority == new Uri(server).Authority) return uri;
			return new Uri(server.TrimEnd('/') + "/api/content" + uri.PathAndQuery);
		}

		async Task Fetch(string address)
		{
			try
			{
				Uri uri = OnThisMachine(address);
				if (uri.IsFile) data = File.ReadAllBytes(uri.LocalPath);
				else
				{
					using (HttpResponseMessage r = await client.GetAsync(uri).ConfigureAwait(false))
					{
						data = await r.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
						if (!r.IsSuccessStatusCode) failure = (int)r.StatusCode + " " + r.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				failure = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
			done = true;
		}

		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url, true); }
		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
		public void Dispose() { }
	}

	public class AssetBundle : Object
	{
		public Object Load(string name, Type type) { return null; }
	}
}
