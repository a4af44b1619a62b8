// Stand-in of the Unity engine: WWW and WWWForm, real HTTP requests (GET, form POST) run in the background; file:// URLs read the file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// A WWW starts its request on a background task when it is built: a GET without a form, a
	/// url-encoded POST with one, or a file read for file URLs. Its error and bytes stay null and
	/// empty until isDone.
	/// </summary>
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty));
		}
	}

	public class WWW : IDisposable
	{
		private static readonly HttpClient Client = new HttpClient();
		private readonly CancellationTokenSource _cancel = new CancellationTokenSource();
		private volatile bool _isDone;
		private byte[] _bytes = new byte[0];
		private string _error;

		public WWW(string url) : this(url, null)
		{
		}

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			Task.Run(() => Run(url, form));
		}

		public string url { get; private set; }
		public bool isDone { get { return _isDone; } }
		public string error { get { return _isDone ? _error : null; } }
		public byte[] bytes { get { return _isDone ? _bytes : new byte[0]; } }
		public string text
		{
			get
			{
				byte[] b = bytes;
				int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, skip, b.Length - skip);
			}
		}

		private async Task Run(string url, WWWForm form)
		{
			try
			{
				Uri uri = new Uri(url);
				if (uri.IsFile)
				{
					_bytes = File.ReadAllBytes(uri.LocalPath);
				}
				else
				{
					HttpRequestMessage request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, uri);
					if (form != null) request.Content = new FormUrlEncodedContent(form.fields);
					using (HttpResponseMessage response = await Client.SendAsync(request, _cancel.Token))
					{
						_bytes = await response.Content.ReadAsByteArrayAsync(_cancel.Token);
						if (!response.IsSuccessStatusCode) _error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				_error = e.Message;
			}
			_isDone = true;
		}

		public void Dispose()
		{
			if (!_isDone) _cancel.Cancel();
		}
	}
}
