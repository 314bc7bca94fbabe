// Stand-in for a Bluetooth radio, behind the game's BluetoothManager wrapper: two games on one machine reach each
// other over loopback TCP. A host listens on 127.0.0.1 and, while discoverable, announces itself by a file
// "<port>.dev" (lines: process id, device name) in a registry folder; discovery reads that folder. Each side's first
// line is its device text ("<name>,<address>"); after that every line is one message. Not a real radio.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

internal class BluetoothLink
{
	public enum Kind
	{
		ListeningCanceled,
		DeviceFound,
		DiscoveryFinished,
		ClientConnected,
		ConnectedToServer,
		ConnectToServerFailed,
		Message,
	}

	public struct Event
	{
		public Kind mKind;
		public string mText;
	}

	/// <summary>How long a discovery runs, in seconds of game time (a real one runs about 12 s).</summary>
	public const float DISCOVERY_SEC = 12f;

	private readonly string mName;
	private readonly string mDir;
	private readonly int mPort;

	private TcpListener mListener;
	private bool mDiscoverable;
	private string mEntryFile;

	private bool mDiscovering;
	private float mDiscoveryTime;
	private readonly HashSet<string> mFound = new HashSet<string>();

	private Task mConnectTask;
	private TcpClient mConnectClient;
	private string mConnectInfo;

	private TcpClient mPeer;
	private NetworkStream mStream;
	// Lines read by the peer's reader thread; null marks the end of the link.
	private ConcurrentQueue<string> mIncoming;
	private bool mHelloDone;
	private bool mIsServer;
	private bool mConnected;
	private bool mDisconnected;

	public BluetoothLink(string name, string dir, int port)
	{
		mName = name;
		mDir = dir;
		mPort = port;
	}

	public bool IsServer { get { return mIsServer; } }
	public bool IsConnected { get { return mConnected && !mDisconnected; } }
	/// <summary>True once a made link has dropped, until Stop.</summary>
	public bool IsDisconnected { get { return mDisconnected; } }

	/// <summary>Listens on 127.0.0.1 (port from the settings, 0 = any free one). False if it cannot.</summary>
	public bool Listen()
	{
		StopListening();
		try
		{
			mListener = new TcpListener(IPAddress.Loopback, mPort);
			mListener.Start(1);
		}
		catch (SocketException)
		{
			mListener = null;
			return false;
		}
		Announce();
		return true;
	}

	public void SetDiscoverable()
	{
		mDiscoverable = true;
		Announce();
	}

	public void Discover()
	{
		mDiscovering = true;
		mDiscoveryTime = 0f;
		mFound.Clear();
	}

	public void Connect(string address)
	{
		mDiscovering = false;
		DropConnectAttempt();
		mConnectInfo = address;
		foreach (string info in mFound)
		{
			if (new BluetoothDeviceInfo(info).mAddress == address) mConnectInfo = info;
		}
		IPEndPoint ep;
		mConnectClient = new TcpClient(AddressFamily.InterNetwork);
		if (IPEndPoint.TryParse(address, out ep))
		{
			mConnectTask = mConnectClient.ConnectAsync(ep.Address, ep.Port);
		}
		else
		{
			mConnectTask = Task.FromException(new FormatException(address));
		}
	}

	/// <summary>Ends everything: listening, announcement, discovery, the link. Raises nothing.</summary>
	public void Stop()
	{
		StopListening();
		mDiscoverable = false;
		mDiscovering = false;
		DropConnectAttempt();
		if (mPeer != null)
		{
			mPeer.Close();
			mPeer = null;
			mStream = null;
		}
		mIncoming = null;
		mHelloDone = false;
		mIsServer = false;
		mConnected = false;
		mDisconnected = false;
	}

	public void Send(string message)
	{
		if (!IsConnected) return;
		WriteLine(message);
	}

	/// <summary>Main thread, once a frame: moves the link on and gives the events to raise, in order.</summary>
	public void Pump(float deltaTime, List<Event> events)
	{
		if (mListener != null && mListener.Pending())
		{
			// One peer at a time: the host stops listening and announcing once one has come.
			TcpClient client = mListener.AcceptTcpClient();
			StopListening();
			mIsServer = true;
			Open(client);
		}

		if (mConnectTask != null && mConnectTask.IsCompleted)
		{
			Task task = mConnectTask;
			TcpClient client = mConnectClient;
			mConnectTask = null;
			mConnectClient = null;
			if (task.IsFaulted || task.IsCanceled)
			{
				client.Close();
				Forget(new BluetoothDeviceInfo(mConnectInfo).mAddress);
				Add(events, Kind.ConnectToServerFailed, mConnectInfo);
			}
			else
			{
				mIsServer = false;
				Open(client);
				mConnected = true;
				Add(events, Kind.ConnectedToServer, mConnectInfo);
			}
		}

		string line;
		while (mIncoming != null && !mDisconnected && mIncoming.TryDequeue(out line))
		{
			if (line == null)
			{
				mDisconnected = true;
				mPeer.Close();
			}
			else if (!mHelloDone)
			{
				// The peer's device text. The joiner knows the host from discovery already.
				mHelloDone = true;
				if (mIsServer)
				{
					mConnected = true;
					Add(events, Kind.ClientConnected, line);
				}
			}
			else
			{
				Add(events, Kind.Message, line);
			}
		}

		if (mDiscovering)
		{
			mDiscoveryTime += deltaTime;
			string found = Scan();
			if (found != null)
			{
				Add(events, Kind.DeviceFound, found);
			}
			else if (mDiscoveryTime >= DISCOVERY_SEC)
			{
				mDiscovering = false;
				Add(events, Kind.DiscoveryFinished, null);
			}
		}
	}

	public static void Add(List<Event> events, Kind kind, string text)
	{
		Event e;
		e.mKind = kind;
		e.mText = text;
		events.Add(e);
	}

	private string MyInfo(TcpClient client)
	{
		return mName + "," + ((IPEndPoint)client.Client.LocalEndPoint).ToString();
	}

	private void Open(TcpClient client)
	{
		client.NoDelay = true;
		mPeer = client;
		mStream = client.GetStream();
		mHelloDone = false;
		mDisconnected = false;
		ConcurrentQueue<string> queue = new ConcurrentQueue<string>();
		mIncoming = queue;
		WriteLine(MyInfo(client));
		NetworkStream stream = mStream;
		Thread reader = new Thread(() =>
		{
			try
			{
				StreamReader r = new StreamReader(stream, new UTF8Encoding(false));
				string line;
				while ((line = r.ReadLine()) != null)
				{
					queue.Enqueue(line);
				}
			}
			catch (Exception)
			{
			}
			queue.Enqueue(null);
		});
		reader.IsBackground = true;
		reader.Name = "Bluetooth reader";
		reader.Start();
	}

	private void WriteLine(string text)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(text.Replace('\n', ' ') + "\n");
		try
		{
			mStream.Write(bytes, 0, bytes.Length);
		}
		catch (Exception)
		{
			// The reader sees the end too and reports the drop.
		}
	}

	private void Announce()
	{
		if (!mDiscoverable || mListener == null || mEntryFile != null) return;
		Directory.CreateDirectory(mDir);
		int port = ((IPEndPoint)mListener.LocalEndpoint).Port;
		mEntryFile = Path.Combine(mDir, port + ".dev");
		string tmp = mEntryFile + ".tmp";
		File.WriteAllText(tmp, Environment.ProcessId + "\n" + mName + "\n");
		File.Move(tmp, mEntryFile, true);
	}

	private void StopListening()
	{
		if (mListener != null)
		{
			mListener.Stop();
			mListener = null;
		}
		if (mEntryFile != null)
		{
			File.Delete(mEntryFile);
			mEntryFile = null;
		}
	}

	private void DropConnectAttempt()
	{
		if (mConnectClient != null)
		{
			mConnectClient.Close();
		}
		mConnectTask = null;
		mConnectClient = null;
	}

	/// <summary>The first announced host not yet reported in this discovery, or null.</summary>
	private string Scan()
	{
		if (!Directory.Exists(mDir)) return null;
		int myPort = mListener == null ? -1 : ((IPEndPoint)mListener.LocalEndpoint).Port;
		string[] files = Directory.GetFiles(mDir, "*.dev");
		Array.Sort(files, StringComparer.Ordinal);
		foreach (string file in files)
		{
			int port;
			if (!int.TryParse(Path.GetFileNameWithoutExtension(file), out port) || port == myPort) continue;
			string[] lines;
			try
			{
				lines = File.ReadAllLines(file);
			}
			catch (IOException)
			{
				continue;
			}
			int pid;
			if (lines.Length < 2 || !int.TryParse(lines[0], out pid)) continue;
			if (!Alive(pid))
			{
				// Left behind by a game that ended without closing.
				File.Delete(file);
				continue;
			}
			string info = lines[1] + "," + new IPEndPoint(IPAddress.Loopback, port).ToString();
			if (mFound.Add(info)) return info;
		}
		return null;
	}

	private void Forget(string address)
	{
		IPEndPoint ep;
		if (!IPEndPoint.TryParse(address, out ep)) return;
		string file = Path.Combine(mDir, ep.Port + ".dev");
		if (File.Exists(file) && file != mEntryFile) File.Delete(file);
	}

	private static bool Alive(int pid)
	{
		try
		{
			using (Process p = Process.GetProcessById(pid))
			{
				return !p.HasExited;
			}
		}
		catch (ArgumentException)
		{
			return false;
		}
	}
}
