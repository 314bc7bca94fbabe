using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

namespace HTTP
{
    // HTTPリクエスト
    public class Request
    {
        // 行末
        public static byte[] EOL = { (byte)'\r', (byte)'\n' };

        // 301/302/307 を追いかける回数
        private const int MAX_REDIRECTS = 8;

        private string method = "GET";
        private Uri uri;
        private byte[] bytes;
        private Headers headers = new Headers();

        /// <summary>
        /// Seconds allowed for connecting and for each read or write; 0 waits without limit.
        /// </summary>
        public float timeout = 0;

        // 送受信スレッドが書き込み、最後に isDone を立てる
        private volatile bool done = false;
        private readonly ManualResetEventSlim doneEvent = new ManualResetEventSlim(false);
        private long waitedMs = 0;
        private Exception error = null;
        private Response reply = null;

        public Request(string method, string uri)
        {
            this.method = method;
            this.uri = new Uri(uri);
        }

        // フォームのPOST
        public Request(string uri, WWWForm form)
        {
            this.method = "POST";
            this.uri = new Uri(uri);
            this.bytes = form.data;
            foreach (KeyValuePair<string, string> h in form.headers)
            {
                this.headers.Set(h.Key, h.Value);
            }
        }

        // 疑似時間で回るフレームのため、ポーリング時に実時間で最大この時間だけ完了を待つ
        // (ローカルのサーバなら最初のポーリングで終わる)
        private const long WAIT_MS = 5000;

        public bool isDone
        {
            get
            {
                if (!done && waitedMs < WAIT_MS)
                {
                    Stopwatch sw = Stopwatch.StartNew();
                    doneEvent.Wait((int)(WAIT_MS - waitedMs));
                    waitedMs += sw.ElapsedMilliseconds + 1;
                }
                return done;
            }
        }

        public Exception exception
        {
            get { return done ? error : null; }
        }

        public Response response
        {
            get { return done ? reply : null; }
        }

        /// <summary>
        /// Starts the exchange on a background thread and returns at once; poll isDone, then read
        /// exception or response.
        /// </summary>
        public void Send()
        {
            done = false;
            doneEvent.Reset();
            waitedMs = 0;
            error = null;
            reply = null;
            Thread th = new Thread(Run);
            th.IsBackground = true;
            th.Start();
        }

        private void Run()
        {
            try
            {
                Uri target = uri;
                int redirects = 0;
                while (true)
                {
                    Response r = SendOnce(target);
                    if ((r.status == 301 || r.status == 302 || r.status == 307)
                        && r.Headers.Contains("Location") && redirects < MAX_REDIRECTS)
                    {
                        target = new Uri(target, r.Headers.Get("Location"));
                        redirects++;
                        continue;
                    }
                    reply = r;
                    break;
                }
            }
            catch (Exception e)
            {
                error = e;
            }
            done = true;
            doneEvent.Set();
        }

        // 1回分の送受信
        private Response SendOnce(Uri target)
        {
            if (target.Scheme != "http")
            {
                throw new HTTPException("Unsupported scheme: " + target.Scheme);
            }
            // http_proxy があればプロキシへ絶対URLで送る
            Uri proxy = GetProxy(target);
            string host = (proxy != null) ? proxy.Host : target.Host;
            int port = (proxy != null) ? proxy.Port : target.Port;
            int ms = (timeout > 0) ? (int)(timeout * 1000) : Timeout.Infinite;

            using (TcpClient client = new TcpClient())
            {
                if (!client.ConnectAsync(host, port).Wait(ms))
                {
                    throw new TimeoutException("Connect to " + host + ":" + port + " timed out");
                }
                client.SendTimeout = (ms == Timeout.Infinite) ? 0 : ms;
                client.ReceiveTimeout = (ms == Timeout.Infinite) ? 0 : ms;

                headers.Set("Host", target.Authority);
                headers.Set("Accept-Encoding", "gzip");
                headers.Set("Connection", "close");
                if (bytes != null)
                {
                    headers.Set("Content-Length", bytes.Length.ToString());
                }

                MemoryStream buf = new MemoryStream();
                BinaryWriter w = new BinaryWriter(buf);
                string target_str = (proxy != null) ? target.AbsoluteUri : target.PathAndQuery;
                w.Write(Encoding.ASCII.GetBytes(method.ToUpper() + " " + target_str + " HTTP/1.1"));
                w.Write(EOL);
                headers.Write(w);
                w.Write(EOL);
                if (bytes != null)
                {
                    w.Write(bytes);
                }
                w.Flush();

                NetworkStream stream = client.GetStream();
                stream.Write(buf.GetBuffer(), 0, (int)buf.Length);
                stream.Flush();

                Response r = new Response();
                r.ReadFromStream(new BufferedStream(stream), method);
                return r;
            }
        }

        /// <summary>
        /// The proxy from http_proxy (or HTTP_PROXY), unless no_proxy (or NO_PROXY) names the host
        /// or is "*".
        /// </summary>
        private static Uri GetProxy(Uri target)
        {
            string p = Environment.GetEnvironmentVariable("http_proxy");
            if (string.IsNullOrEmpty(p))
            {
                p = Environment.GetEnvironmentVariable("HTTP_PROXY");
            }
            if (string.IsNullOrEmpty(p))
            {
                return null;
            }
            string np = Environment.GetEnvironmentVariable("no_proxy");
            if (string.IsNullOrEmpty(np))
            {
                np = Environment.GetEnvironmentVariable("NO_PROXY");
            }
            if (!string.IsNullOrEmpty(np))
            {
                string h = target.Host.ToLower();
                foreach (string e in np.Split(','))
                {
                    string n = e.Trim().ToLower();
                    if (n == "*")
                    {
                        return null;
                    }
                    int colon = n.LastIndexOf(':');
                    if (colon > 0 && n.IndexOf(']') < colon)
                    {
                        n = n.Substring(0, colon);
                    }
                    n = n.TrimStart('.');
                    if (n.Length > 0 && (h == n || h.EndsWith("." + n)))
                    {
                        return null;
                    }
                }
            }
            if (p.IndexOf("://") < 0)
            {
                p = "http://" + p;
            }
            return new Uri(p);
        }
    }
}
