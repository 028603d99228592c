// Stand-in for Unity's engine (not Unity's code): WWW as a plain HTTP GET through .NET's HttpClient, which goes
// through the proxy that the standard http_proxy setting names. The request completes before the constructor returns.
using System;
using System.Net;
using System.Net.Http;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		public bool isDone;
		public string error;
		public string data = "";

		public WWW (string url)
		{
			string proxy = Environment.GetEnvironmentVariable ("http_proxy") ?? Environment.GetEnvironmentVariable ("HTTP_PROXY");
			HttpClientHandler handler = new HttpClientHandler ();
			handler.UseProxy = !string.IsNullOrEmpty (proxy);
			if (handler.UseProxy)
				handler.Proxy = new WebProxy (proxy);
			try {
				using (HttpClient client = new HttpClient (handler)) {
					client.Timeout = TimeSpan.FromSeconds (10);
					HttpResponseMessage response = client.GetAsync (url).Result;
					data = response.Content.ReadAsStringAsync ().Result;
					if (!response.IsSuccessStatusCode)
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			} catch (Exception e) {
				error = e.GetBaseException ().Message;
			}
			isDone = true;
		}

		public void Dispose () { }
	}
}
