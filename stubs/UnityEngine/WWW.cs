// Plain stand-in of Unity's WWW and WWWForm: the request is performed at once (GET, or POST form-urlencoded)
// and is done when constructed. Setting BB_SERVER_URL sends every request to that server instead of the game's hosts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
	}

	public sealed class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };

		public string url { get; }
		public string text { get; private set; } = "";
		public string error { get; private set; }
		public byte[] bytes { get; private set; } = new byte[0];

		public WWW(string url) : this(url, (HttpContent)null) { }
		public WWW(string url, WWWForm form) : this(url, new FormUrlEncodedContent(form.fields)) { }
		public WWW(string url, byte[] postData) : this(url, new ByteArrayContent(postData)) { }

		WWW(string url, HttpContent content)
		{
			this.url = url;
			try
			{
				var request = new HttpRequestMessage(content == null ? HttpMethod.Get : HttpMethod.Post, Target(url)) { Content = content };
				using (HttpResponseMessage response = client.Send(request))
				using (var ms = new MemoryStream())
				{
					response.Content.ReadAsStream().CopyTo(ms);
					bytes = ms.ToArray();
					text = Encoding.UTF8.GetString(bytes);
					if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				error = (e.InnerException ?? e).Message;
			}
		}

		internal static Uri Target(string url)
		{
			var uri = new Uri(url);
			string server = Environment.GetEnvironmentVariable("BB_SERVER_URL");
			return string.IsNullOrEmpty(server) ? uri : new Uri(server.TrimEnd('/') + uri.PathAndQuery);
		}

		// The downloaded picture, named after the URL's file.
		public Texture2D texture => new Texture2D(Path.GetFileName(new Uri(url).AbsolutePath));

		public void Dispose() { }
	}
}
