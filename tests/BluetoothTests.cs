using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

// Title's friend match over the Bluetooth stand-in. The other device is a raw loopback peer speaking
// the stand-in's line protocol (its device text first, then one message a line), since the stand-in's events are
// static (one game per process).
[Collection("engine")]
public class BluetoothTests : IDisposable
{
	readonly string mBtDir;
	LinePeer mPeer;

	public BluetoothTests()
	{
		TestEnv.Fresh();
		mBtDir = Path.Combine(TestEnv.Dir, "bt");
		Environment.SetEnvironmentVariable("BT_DIR", mBtDir);
		Environment.SetEnvironmentVariable("BT_NAME", "TitleSide");
		Environment.SetEnvironmentVariable("BT_PORT", null);
	}

	public void Dispose()
	{
		if (mPeer != null) mPeer.Close();
		Unplug();
		PlugRig.Offline();
	}

	// The link down and the stand-in's settings gone; a Title that never left keeps its handlers on the static
	// events, so they go too and the next test's game starts clean.
	internal static void Unplug()
	{
		BluetoothManager.Instance.terminate();
		foreach (FieldInfo f in typeof(BluetoothManager).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
		{
			if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
		}
		Environment.SetEnvironmentVariable("BT_DIR", null);
		Environment.SetEnvironmentVariable("BT_NAME", null);
	}

	// Title hosts: it announces itself, the peer joins, Title offers with its version and the peer accepts; Title
	// then leaves for the fighter select of a friend match.
	[Fact]
	public void HostOfferIsAccepted()
	{
		Title title = OpenVsMenu();
		ChooseFriendMatch(title, "host");
		string dev = null;
		PlugRig.Wait(() => (dev = Announced()) != null);
		mPeer = LinePeer.Join(int.Parse(Path.GetFileNameWithoutExtension(dev)), "PeerSide");
		PlugRig.Wait(() => mPeer.Has("T,version,1.1.0"));
		Assert.StartsWith("TitleSide,127.0.0.1:", mPeer.Lines()[0]);
		Assert.Contains(Localization.Get("OFFER").Replace("#", "PeerSide"), Labels());
		mPeer.Send("T,yes");
		PlugRig.Wait(() => SysManager.sUINo == MenuManager.eMENUUI.MENU_CHAR_SEL_);
		Assert.Equal(SysManager.eGAMEMODE.VS, SysManager.sGameMode);
		Assert.Equal(SysManager.eGAMESUBMODE.VS_FRIEND, SysManager.sGameSubMode);
		Assert.Null(EngineLoop.LastException);
	}

	// Title joins the first host it finds; the host offers an older version, Title answers "errver" and shows
	// ERR_DIFFER_VER.
	[Fact]
	public void VersionMismatchEndsInErrDifferVer()
	{
		mPeer = LinePeer.Host(mBtDir, "PeerSide");
		Title title = OpenVsMenu();
		ChooseFriendMatch(title, "join");
		PlugRig.Wait(() => mPeer.Lines().Count > 0);
		Assert.StartsWith("TitleSide,127.0.0.1:", mPeer.Lines()[0]);
		mPeer.Send("T,version,1.0.9");
		PlugRig.Wait(() => mPeer.Has("T,errver"));
		PlugRig.Wait(() => Labels().Contains(Localization.Get("ERR_DIFFER_VER")));
		Assert.False(mPeer.Has("T,yes"));
		Assert.Null(EngineLoop.LastException);
	}

	// The menu as a fight leaves it for the VS sub-menu (MenuManager with MENU_MODE_SEL2), online, with the downloads
	// boot lists for the menu and the title.
	static Title OpenVsMenu()
	{
		PlugRig.StartSys(true);
		// As in a new program: no downloads opened, no menu sounds loaded.
		DLManager.sDLList.Clear();
		DLManager.sDLAsset.Clear();
		SoundManager.sSEList.Clear();
		DLManager.sServer = "http://127.0.0.1:" + Settings.Port + "/dl/";
		DLManager.MakeDLList("Sound/btl_se,1,0\nSound/sys_se,1,0\nMenu/PlIconAtlas,1,0\n"
			+ "Menu/BG_TitleAtlas,1,0\nMenu/LogoAtlas,1,0\nMenu/BG2_ModeSelAtlas,1,0\n");
		SysManager.sUINo = MenuManager.eMENUUI.MENU_MODE_SEL2;
		SysManager.SetRNo(SysManager.eRNO.MENU, SysManager.eRNO.INIT);
		Title title = null;
		PlugRig.Wait(() => (title = UnityEngine.Object.FindObjectOfType<Title>()) != null && !HitBan(title).activeSelf);
		return title;
	}

	// "Friend", then the host/join chooser's button.
	internal static void ChooseFriendMatch(Title title, string button)
	{
		title.PressSubModeSelectButton(new GameObject("vsfriend"));
		Assert.True(HitBan(title).activeSelf);
		VSQuickMatchAndroid chooser = null;
		PlugRig.Wait(() => (chooser = UnityEngine.Object.FindObjectOfType<VSQuickMatchAndroid>()) != null
			&& chooser.GetComponent<WindowSimple>().GetEnable());
		chooser.PressButton(new GameObject(button));
	}

	// The object Title's buttons check before they act.
	internal static GameObject HitBan(Title title)
	{
		return (GameObject)typeof(Title).GetField("mHitBan", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(title);
	}

	string Announced()
	{
		if (!Directory.Exists(mBtDir)) return null;
		string[] files = Directory.GetFiles(mBtDir, "*.dev");
		return files.Length > 0 ? files[0] : null;
	}

	static List<string> Labels()
	{
		List<string> l = new List<string>();
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>()) l.Add(label.text);
		return l;
	}

	// The other device: lines over loopback TCP, read on a thread.
	internal sealed class LinePeer
	{
		readonly string mName;
		TcpListener mListener;
		TcpClient mClient;
		NetworkStream mStream;
		readonly List<string> mLines = new List<string>();

		LinePeer(string name) { mName = name; }

		// Announces itself in the registry folder as a host does, and takes the first joiner.
		public static LinePeer Host(string dir, string name)
		{
			LinePeer p = Listen(name);
			Directory.CreateDirectory(dir);
			File.WriteAllText(Path.Combine(dir, p.Port + ".dev"), Environment.ProcessId + "\n" + name + "\n");
			return p;
		}

		// Takes the first joiner on a loopback port, unannounced.
		public static LinePeer Listen(string name)
		{
			LinePeer p = new LinePeer(name);
			p.mListener = new TcpListener(IPAddress.Loopback, 0);
			p.mListener.Start(1);
			TcpListener listener = p.mListener;
			Thread t = new Thread(() =>
			{
				try
				{
					p.Open(listener.AcceptTcpClient());
				}
				catch (Exception)
				{
				}
			});
			t.IsBackground = true;
			t.Start();
			return p;
		}

		public int Port
		{
			get { return ((IPEndPoint)mListener.LocalEndpoint).Port; }
		}

		public static LinePeer Join(int port, string name)
		{
			LinePeer p = new LinePeer(name);
			TcpClient c = new TcpClient(AddressFamily.InterNetwork);
			c.Connect(IPAddress.Loopback, port);
			p.Open(c);
			return p;
		}

		void Open(TcpClient client)
		{
			mClient = client;
			mStream = client.GetStream();
			Send(mName + "," + client.Client.LocalEndPoint);
			NetworkStream s = mStream;
			Thread t = new Thread(() =>
			{
				try
				{
					StreamReader r = new StreamReader(s, new UTF8Encoding(false));
					string line;
					while ((line = r.ReadLine()) != null)
					{
						lock (mLines) mLines.Add(line);
					}
				}
				catch (Exception)
				{
				}
			});
			t.IsBackground = true;
			t.Start();
		}

		public void Send(string line)
		{
			byte[] b = Encoding.UTF8.GetBytes(line + "\n");
			mStream.Write(b, 0, b.Length);
		}

		public List<string> Lines()
		{
			lock (mLines) return new List<string>(mLines);
		}

		public bool Has(string line)
		{
			return Lines().Contains(line);
		}

		public void Close()
		{
			if (mClient != null) mClient.Close();
			if (mListener != null) mListener.Stop();
		}
	}
}
