/*
 * Sends one HTTP/1.1 request over a raw TCP socket on a background thread and parses the reply
 * into a Response. Send clears the result fields and starts Run on a new thread. Run calls
 * Exchange and records either the Response or the thrown exception, then sets done and signals
 * doneEvent. Callers poll isDone, which may block briefly so that a quick reply arrives within the
 * same poll, and then read exception or response, which stay null until done. Only plain http is
 * accepted, and an http_proxy environment variable sends the connection to a proxy.
 */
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

        private string method = "GET";
        private Uri uri;
        /// <summary>
        /// Request body, set only by the form constructor; null sends no body and no
        /// Content-Length.
        /// </summary>
        private byte[] bytes;
        private Headers headers = new Headers();

        /// <summary>
        /// Seconds allowed for connecting and for each read or write; 0 waits without limit.
        /// </summary>
        public float timeout = 0;

        // 送受信スレッドが書き込み、最後に isDone を立てる
        private volatile bool done = false;
        /// <summary>
        /// Signaled by Run when the exchange ends, so isDone can sleep until then instead of
        /// spinning.
        /// </summary>
        private readonly ManualResetEventSlim doneEvent = new ManualResetEventSlim(false);
        /// <summary>
        /// Real time isDone has spent blocking since the last Send, capped by WAIT_MS.
        /// </summary>
        private long waitedMs = 0;
        /// <summary>
        /// Written by the worker thread before done is set; the public getters expose it only once
        /// done is true.
        /// </summary>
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
            // The form's encoded data becomes the body, and its headers, such as the content type,
            // are copied.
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
                // Blocks only while budget is left: a first wait that returns after 1200 ms leaves
                // 3800 ms for later polls, and once the total reaches 5000 ms every poll returns
                // at once.
                if (!done && waitedMs < WAIT_MS)
                {
                    Stopwatch sw = Stopwatch.StartNew();
                    doneEvent.Wait((int)(WAIT_MS - waitedMs));
                    // The added 1 makes each blocking poll count at least 1 ms, so the total
                    // always grows toward WAIT_MS even when Wait returns at once.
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
            // The previous result is cleared before the new thread starts, so a repeated Send
            // never reports an old reply or error.
            done = false;
            doneEvent.Reset();
            waitedMs = 0;
            error = null;
            reply = null;
            Thread th = new Thread(Run);
            // A background thread does not keep the process alive if the game quits mid-request.
            th.IsBackground = true;
            th.Start();
        }

        private void Run()
        {
            try
            {
                reply = Exchange();
            }
            catch (Exception e)
            {
                // Any failure, including timeouts, refused connections and a bad status line, ends
                // up in error.
                error = e;
            }
            // done is set only after reply or error is stored; the event then wakes an isDone that
            // is blocked waiting.
            done = true;
            doneEvent.Set();
        }

        // 送受信
        private Response Exchange()
        {
            // Any scheme other than plain http, https included, is rejected.
            if (uri.Scheme != "http")
            {
                throw new HTTPException("Unsupported scheme: " + uri.Scheme);
            }
            // http_proxy があればプロキシへ絶対URLで送る
            Uri proxy = GetProxy();
            string host = (proxy != null) ? proxy.Host : uri.Host;
            int port = (proxy != null) ? proxy.Port : uri.Port;
            // A timeout of 2.5 gives 2500 ms; a timeout of 0 or less means no limit.
            int ms = (timeout > 0) ? (int)(timeout * 1000) : Timeout.Infinite;

            using (TcpClient client = new TcpClient())
            {
                if (!client.ConnectAsync(host, port).Wait(ms))
                {
                    throw new TimeoutException("Connect to " + host + ":" + port + " timed out");
                }
                // The socket options take 0 for no limit, unlike the -1 of Timeout.Infinite used
                // for the connect wait.
                client.SendTimeout = (ms == Timeout.Infinite) ? 0 : ms;
                client.ReceiveTimeout = (ms == Timeout.Infinite) ? 0 : ms;

                // Host is the target's authority even through a proxy; asking the server to close
                // lets Response take everything up to the end of the stream as the body.
                headers.Set("Host", uri.Authority);
                headers.Set("Connection", "close");
                if (bytes != null)
                {
                    headers.Set("Content-Length", bytes.Length.ToString());
                }

                MemoryStream buf = new MemoryStream();
                BinaryWriter w = new BinaryWriter(buf);
                string target_str = (proxy != null) ? uri.AbsoluteUri : uri.PathAndQuery;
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
                // The memory buffer can be larger than the data written to it, so only buf.Length
                // bytes are sent.
                stream.Write(buf.GetBuffer(), 0, (int)buf.Length);
                stream.Flush();

                Response r = new Response();
                // Buffered because Response reads the status line and headers one byte at a time.
                r.ReadFromStream(new BufferedStream(stream));
                return r;
            }
        }

        // http_proxy のプロキシ (なければ null)
        private static Uri GetProxy()
        {
            string p = Environment.GetEnvironmentVariable("http_proxy");
            if (string.IsNullOrEmpty(p))
            {
                return null;
            }
            return new Uri((p.IndexOf("://") < 0) ? "http://" + p : p);
        }
    }
}
