// Stand-in for the game server: a small HTTP/1.1 program on 127.0.0.1 (a TcpListener loop, one
// request per connection). It takes direct and proxied requests (an absolute URL in the request
// line is routed by its path only, whatever its host; the log shows the URL): the game's requests
// (GameApi), the notice page, and any other GET through Downloads. Not the real server.
//
// Settings (environment):
//   GAME_SERVER_PORT         port (default 18080; 0 picks a free one, printed at start)
//   GAME_SERVER_DATA         state directory (default ~/.fightgame/server): persons.json, event.json
//   GAME_SERVER_VERSION      current game version; older clients get result false (default 1.1.0)
//   GAME_SERVER_DLVER        download list version sent as Patch.version (default 1)
//   GAME_SERVER_MAINTENANCE  maintenance_code in every reply (default 0; 99 = maintenance)
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class Settings
{
	public static int Port = 18080;
	public static string DataDir;
	public static string Version = "1.1.0";
	public static string DLVersion = "1";
	public static int Maintenance = 0;

	public static void Load()
	{
		string v = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
		if (!string.IsNullOrEmpty(v)) Port = int.Parse(v);
		v = Environment.GetEnvironmentVariable("GAME_SERVER_DATA");
		DataDir = !string.IsNullOrEmpty(v) ? v
			: Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".fightgame", "server");
		v = Environment.GetEnvironmentVariable("GAME_SERVER_VERSION");
		if (!string.IsNullOrEmpty(v)) Version = v;
		v = Environment.GetEnvironmentVariable("GAME_SERVER_DLVER");
		if (!string.IsNullOrEmpty(v)) DLVersion = v;
		v = Environment.GetEnvironmentVariable("GAME_SERVER_MAINTENANCE");
		if (!string.IsNullOrEmpty(v)) Maintenance = int.Parse(v);
	}

	/// <summary>An URL of this server.</summary>
	public static string Url(string path)
	{
		return "http://127.0.0.1:" + Port + "/" + path;
	}
}

public static class Program
{
	const int cMAX_HEAD = 64 * 1024;
	const int cMAX_BODY = 4 * 1024 * 1024;

	public static void Main()
	{
		Settings.Load();
		TcpListener listener = Listen(Settings.DataDir, Settings.Port);
		Console.WriteLine("game server listening on " + Settings.Url("") + " (state in " + Settings.DataDir + ")");
		Accept(listener);
	}


	static TcpListener sListener;

	/// <summary>
	/// Starts the server inside this process (for tests) on a free 127.0.0.1 port with its state in dataDir;
	/// returns the port. Stop ends it.
	/// </summary>
	public static int Start(string dataDir)
	{
		TcpListener listener = Listen(dataDir, 0);
		Thread t = new Thread(() => {
			try {
				Accept(listener);
			} catch (SocketException) {
			} catch (ObjectDisposedException) {
			}
		});
		t.IsBackground = true;
		t.Start();
		return Settings.Port;
	}

	// Listens on 127.0.0.1:port (0 picks a free one; Settings.Port holds it) with the state in dataDir.
	static TcpListener Listen(string dataDir, int port)
	{
		Stop();
		Settings.DataDir = dataDir;
		Directory.CreateDirectory(dataDir);
		GameApi.Init();
		TcpListener listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Settings.Port = ((IPEndPoint)listener.LocalEndpoint).Port;
		sListener = listener;
		return listener;
	}

	static void Accept(TcpListener listener)
	{
		while (true) {
			TcpClient client = listener.AcceptTcpClient();
			ThreadPool.QueueUserWorkItem(_ => Serve(client));
		}
	}

	public static void Stop()
	{
		if (sListener != null) {
			sListener.Stop();
			sListener = null;
		}
	}

	static void Serve(TcpClient client)
	{
		try {
			using (client) {
				client.ReceiveTimeout = 30000;
				client.SendTimeout = 30000;
				NetworkStream ns = client.GetStream();
				BufferedStream input = new BufferedStream(ns);
				string line = ReadLine(input);
				if (string.IsNullOrEmpty(line)) {
					return;
				}
				int len = 0;
				int headBytes = line.Length;
				string h;
				while (!string.IsNullOrEmpty(h = ReadLine(input))) {
					headBytes += h.Length;
					if (headBytes > cMAX_HEAD) {
						Reply(ns, 431, "text/plain", Encoding.ASCII.GetBytes("header too large"));
						return;
					}
					int colon = h.IndexOf(':');
					if (colon > 0 && h.Substring(0, colon).Trim().Equals("Content-Length", StringComparison.OrdinalIgnoreCase)) {
						len = int.Parse(h.Substring(colon + 1).Trim());
					}
				}
				string[] parts = line.Split(' ');
				if (parts.Length < 3 || len < 0 || len > cMAX_BODY) {
					Reply(ns, 400, "text/plain", Encoding.ASCII.GetBytes("bad request"));
					return;
				}
				byte[] body = new byte[len];
				int got = 0;
				while (got < len) {
					int n = input.Read(body, got, len - got);
					if (n <= 0) {
						return;
					}
					got += n;
				}
				int status;
				string type;
				byte[] reply;
				Dispatch(parts[0].ToUpperInvariant(), parts[1], body, out status, out type, out reply);
				Reply(ns, status, type, reply);
			}
		} catch (Exception e) {
			Console.Error.WriteLine("game server: " + e.Message);
		}
	}

	// The path of a request target: "/a/b?x" or, proxied, "http://host:port/a/b?x".
	static string PathOf(string target)
	{
		if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase)
			|| target.StartsWith("https://", StringComparison.OrdinalIgnoreCase)) {
			Uri u;
			if (Uri.TryCreate(target, UriKind.Absolute, out u)) {
				return u.AbsolutePath;
			}
		}
		int q = target.IndexOf('?');
		return (q >= 0) ? target.Substring(0, q) : target;
	}

	static void Dispatch(string method, string target, byte[] body, out int status, out string type, out byte[] reply)
	{
		string path = PathOf(target);
		string name = GameApi.NameOf(path);
		if (name != null) {
			Dictionary<string, string> form = Codec.ParseForm(Encoding.ASCII.GetString(body));
			string dt2;
			string q = form.TryGetValue("dt2", out dt2) ? Codec.DecodeDt2(dt2) : null;
			if (q == null) {
				Console.WriteLine(method + " " + target + " (bad dt2)");
				status = 400;
				type = "text/plain";
				reply = Encoding.ASCII.GetBytes("bad dt2");
				return;
			}
			Console.WriteLine(method + " " + target + " " + q);
			string json = GameApi.Handle(name, Codec.ParseQuery(q));
			status = 200;
			type = "text/plain";
			reply = Encoding.ASCII.GetBytes(Codec.EncodeReply(json));
			return;
		}
		if (method == "GET" && path == "/notice.html") {
			status = 200;
			type = "text/html; charset=utf-8";
			reply = Encoding.UTF8.GetBytes("<html><body><h1>News</h1><p>Welcome back, fighter.</p></body></html>\n");
			return;
		}
		byte[] file;
		if (method == "GET" && Downloads.TryServe(path, out file)) {
			Console.WriteLine(method + " " + target);
			status = 200;
			type = "application/octet-stream";
			reply = file;
			return;
		}
		Console.WriteLine(method + " " + target + " (not found)");
		status = 404;
		type = "text/plain";
		reply = Encoding.ASCII.GetBytes("not found");
	}

	static void Reply(Stream s, int status, string type, byte[] body)
	{
		string reason = (status == 200) ? "OK" : (status == 404) ? "Not Found" : "Bad Request";
		string head = "HTTP/1.1 " + status + " " + reason + "\r\n"
			+ "Content-Type: " + type + "\r\n"
			+ "Content-Length: " + body.Length + "\r\n"
			+ "Connection: close\r\n\r\n";
		byte[] hb = Encoding.ASCII.GetBytes(head);
		s.Write(hb, 0, hb.Length);
		s.Write(body, 0, body.Length);
		s.Flush();
	}

	static string ReadLine(Stream s)
	{
		StringBuilder sb = new StringBuilder();
		while (true) {
			int c = s.ReadByte();
			if (c < 0) {
				return (sb.Length > 0) ? sb.ToString() : null;
			}
			if (c == '\n') {
				return sb.ToString();
			}
			if (c != '\r') {
				sb.Append((char)c);
			}
			if (sb.Length > cMAX_HEAD) {
				return null;
			}
		}
	}
}
