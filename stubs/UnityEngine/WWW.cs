// Stand-in for the Unity engine: WWW, a real HTTP GET; STUB_URL_MAP rewrites URL prefixes first.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		readonly Task request;
		byte[] body = new byte[0];
		string failure;

		public bool isDone => request.IsCompleted;
		public string error => isDone ? failure : null;
		public byte[] bytes => isDone ? body : new byte[0];
		public string text => Encoding.UTF8.GetString(bytes);
		public string data => text;

		// An 8x8 blank when the download failed or is not an image, as Unity gives.
		public Texture2D texture
		{
			get
			{
				var tex = new Texture2D(8, 8);
				if (error != null || !tex.LoadImage(bytes)) tex = new Texture2D(8, 8);
				return tex;
			}
		}

		public WWW(string url)
		{
			request = Get(MapUrl(url));
		}

		static string MapUrl(string url)
		{
			string map = Environment.GetEnvironmentVariable("STUB_URL_MAP");
			if (string.IsNullOrEmpty(map) || url == null) return url;
			foreach (string pair in map.Split(';'))
			{
				int eq = pair.IndexOf('=');
				// Unity fetches the URL as given. Here, the first pair whose key starts the URL
				// has that prefix swapped: the pair "old=new" turns "old/x" into "new/x".
				if (eq > 0 && url.StartsWith(pair.Substring(0, eq), StringComparison.Ordinal))
					return pair.Substring(eq + 1) + url.Substring(eq);
			}
			return url;
		}

		async Task Get(string target)
		{
			try
			{
				using var response = await client.GetAsync(target);
				body = await response.Content.ReadAsByteArrayAsync();
				if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				failure = e.Message;
			}
		}
	}
}
