// Stand-in for the Unity engine (UnityEngine): WWW, an HTTP GET run in the background (HttpClient; the
// http_proxy/no_proxy variables are honoured, read at each request), and
// LoadFromCacheOrDownload, which keeps downloaded asset bundles in Caching by URL and version. Not the real engine.
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW : IDisposable, IYieldWait
	{
		// No time-out of its own, as the engine's WWW: the callers count their own. The proxy is looked up in
		// http_proxy/no_proxy at each request (not once per process), so a changed setting takes effect.
		static readonly HttpClient sClient = new HttpClient(new HttpClientHandler() { Proxy = new EnvProxy(), UseProxy = true })
			{ Timeout = Timeout.InfiniteTimeSpan };

		sealed class EnvProxy : System.Net.IWebProxy
		{
			public System.Net.ICredentials Credentials { get; set; }

			static string Env(string name)
			{
				string v = Environment.GetEnvironmentVariable(name);
				return string.IsNullOrEmpty(v) ? Environment.GetEnvironmentVariable(name.ToUpperInvariant()) : v;
			}

			public Uri GetProxy(Uri destination)
			{
				string p = Env("http_proxy");
				return new Uri(p.Contains("://") ? p : "http://" + p);
			}

			public bool IsBypassed(Uri host)
			{
				if (string.IsNullOrEmpty(Env("http_proxy")) || host.Scheme != "http") return true;
				string np = Env("no_proxy");
				if (string.IsNullOrEmpty(np)) return false;
				string h = host.Host.ToLowerInvariant();
				foreach (string e in np.Split(','))
				{
					string n = e.Trim().ToLowerInvariant().TrimStart('.');
					if (n == "*" || (n.Length > 0 && (h == n || h.EndsWith("." + n, StringComparison.Ordinal)))) return true;
				}
				return false;
			}
		}

		readonly string mUrl;
		readonly int mVersion;
		readonly bool mBundleLoad;
		readonly CancellationTokenSource mCancel = new CancellationTokenSource();
		volatile bool mDone;
		volatile string mError;
		volatile byte[] mBytes;
		AssetBundle mBundle;
		bool mBundleMade;
		Task mTask;
		long mWaitedMs;

		// The frame loop runs on simulated time, so a poll waits (in real time, up to this much in
		// all) for the transfer to end: with a local server a download then ends by the first poll.
		const long cWAIT_MS = 5000;

		public WWW(string url) : this(url, 0, false) { }

		WWW(string url, int version, bool bundleLoad)
		{
			mUrl = url;
			mVersion = version;
			mBundleLoad = bundleLoad;
			if (bundleLoad)
			{
				byte[] b = Caching.Get(url, version);
				if (b != null)
				{
					mBytes = b;
					mDone = true;
					return;
				}
			}
			mTask = Task.Run(Fetch);
		}

		/// <summary>An asset bundle from the cache, else downloaded and cached. crc 0 (what the list
		/// names) means no check; other values are not checked either.</summary>
		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc)
		{
			return new WWW(url, version, true);
		}

		async Task Fetch()
		{
			try
			{
				using (HttpResponseMessage r = await sClient.GetAsync(mUrl, mCancel.Token).ConfigureAwait(false))
				{
					if (!r.IsSuccessStatusCode)
					{
						mError = (int)r.StatusCode + " " + r.ReasonPhrase;
					}
					else
					{
						byte[] b = await r.Content.ReadAsByteArrayAsync(mCancel.Token).ConfigureAwait(false);
						if (mBundleLoad)
						{
							if (!AssetBundle.IsBundle(b))
							{
								mError = "The file can not be loaded as an AssetBundle: " + mUrl;
								b = null;
							}
							else
							{
								Caching.Put(mUrl, mVersion, b);
							}
						}
						mBytes = b;
					}
				}
			}
			catch (Exception e)
			{
				mError = e.Message;
			}
			mDone = true;
		}

		void Settle()
		{
			if (mDone || mTask == null || mWaitedMs >= cWAIT_MS) return;
			System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();
			mTask.Wait((int)(cWAIT_MS - mWaitedMs));
			mWaitedMs += sw.ElapsedMilliseconds + 1;
		}

		public bool isDone { get { Settle(); return mDone; } }

		public string error { get { Settle(); return mError; } }

		bool IYieldWait.keepWaiting { get { return !isDone; } }

		public AssetBundle assetBundle
		{
			get
			{
				if (!mBundleMade && isDone && mBytes != null)
				{
					mBundleMade = true;
					mBundle = AssetBundle.CreateFromMemoryImmediate(mBytes);
				}
				return mBundle;
			}
		}

		public void Dispose()
		{
			mCancel.Cancel();
		}
	}
}
