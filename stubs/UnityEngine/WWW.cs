// Stand-in for the Unity 4 engine API (UnityEngine): WWW and WWWForm over real HTTP (System.Net.Http), AssetBundle stand-ins.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		internal List<KeyValuePair<string, string>> mFields = new List<KeyValuePair<string, string>>();

		public void AddField(string iFieldName, string iValue)
		{
			mFields.Add(new KeyValuePair<string, string>(iFieldName, iValue ?? ""));
		}

		public void AddField(string iFieldName, int iValue)
		{
			AddField(iFieldName, iValue.ToString());
		}

		public byte[] data
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (KeyValuePair<string, string> f in mFields)
				{
					if (sb.Length > 0)
					{
						sb.Append('&');
					}
					sb.Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(f.Value));
				}
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}
	}

	public sealed class WWW : IDisposable
	{
		static readonly HttpClient sClient = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(10) };

		readonly string mUrl;
		Task mTask;
		volatile bool mDone;
		byte[] mBytes = new byte[0];
		string mError;

		public WWW(string iUrl) : this(iUrl, (byte[])null)
		{
		}

		public WWW(string iUrl, WWWForm iForm) : this(iUrl, iForm.data)
		{
		}

		public WWW(string iUrl, byte[] iPostData)
		{
			mUrl = iUrl;
			string target;
			try
			{
				target = Redirect(iUrl);
			}
			catch (Exception e)
			{
				Fail(e.Message);
				return;
			}
			mTask = Task.Run(async () =>
			{
				try
				{
					HttpResponseMessage response;
					if (iPostData != null)
					{
						ByteArrayContent content = new ByteArrayContent(iPostData);
						content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
						response = await sClient.PostAsync(target, content).ConfigureAwait(false);
					}
					else
					{
						response = await sClient.GetAsync(target).ConfigureAwait(false);
					}
					byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (response.IsSuccessStatusCode)
					{
						mBytes = body;
					}
					else
					{
						mError = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
				catch (Exception e)
				{
					mError = e.InnerException != null ? e.InnerException.Message : e.Message;
					if (string.IsNullOrEmpty(mError))
					{
						mError = "Request failed";
					}
				}
				finally
				{
					mDone = true;
				}
			});
		}

		void Fail(string iError)
		{
			mError = iError;
			mDone = true;
		}

		static string Redirect(string iUrl)
		{
			Uri uri = new Uri(iUrl);
			string to;
			if (EngineHost.HostRedirects.TryGetValue(uri.Authority, out to) || EngineHost.HostRedirects.TryGetValue(uri.Host, out to))
			{
				return "http://" + to + uri.PathAndQuery;
			}
			return iUrl;
		}

		/// <summary>
		/// Always fails here, with an error and no download; Unity downloads the bundle and caches
		/// it.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string iUrl, int iVersion)
		{
			WWW www = new WWW(iUrl, true);
			return www;
		}

		WWW(string iUrl, bool iOffline)
		{
			mUrl = iUrl;
			Fail("Cannot download " + iUrl + ": no network in this stand-in");
		}

		internal void WaitUntilDone()
		{
			if (mTask != null && !mDone)
			{
				mTask.Wait(TimeSpan.FromSeconds(15));
			}
		}

		public bool isDone { get { return mDone; } }
		/// <summary>
		/// Only 0 or 1 here, never an amount in between as Unity reports while a download runs.
		/// </summary>
		public float progress { get { return mDone ? 1f : 0f; } }
		public string error { get { return mDone ? mError : null; } }
		public string text { get { return mDone ? Encoding.UTF8.GetString(mBytes) : ""; } }
		/// <summary>
		/// Always null here, whatever was downloaded.
		/// </summary>
		public AssetBundle assetBundle { get { return null; } }

		public void Dispose()
		{
		}
	}

	public class AssetBundle : Object
	{
		public AssetBundleRequest LoadAsync(string iName, Type iType) { return new AssetBundleRequest(); }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get { return null; } }
	}
}
