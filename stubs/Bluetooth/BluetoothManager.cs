// Stand-in for the game's Bluetooth device wrapper (absent with its native plug-in): BluetoothManager, a singleton
// whose static events are raised on the main thread, from a queue pumped each frame. The radio is BluetoothLink
// (loopback TCP between games on one machine). Settings: env BT_NAME (device name, default "<machine>-<pid>"),
// BT_DIR (registry folder, default <temp>/bt-standin), BT_PORT (host's listening port, default any free one).
// The adapter is always on: onBluetoothAdapterDisabledEvent and onBluetoothDiscoveryDeviceUnavailableEvent are
// never raised. Not the real wrapper.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class BluetoothManager : MonoBehaviour
{
	public enum ENABLE_STATUS
	{
		/// <summary>initialize is turning the adapter on.</summary>
		ENABLE_WAIT = 0,
		/// <summary>The adapter is on: ready.</summary>
		ENABLE_TRUE = 1,
	}

	public enum CONNECT_STATUS
	{
		NONE = 0,
		/// <summary>The joiner, linked to a host.</summary>
		CONNECTED = 1,
		/// <summary>
		/// The host, once a joiner has linked to it. The host is the one that offers the match (sends its
		/// version), as Title's VS-friend flow expects of the side in this status.
		/// </summary>
		REJECTED = 2,
	}

	public static event Action onBluetoothAdapterDisabledEvent;
	public static event Action onBluetoothListeningCanceledEvent;
	public static event Action onBluetoothDiscoveryFinishedEvent;
	public static event Action<string> onBluetoothDiscoveryDeviceFoundEvent;
	public static event Action<string> onBluetoothDiscoveryDeviceUnavailableEvent;
	public static event Action<string> onBluetoothClientConnectedEvent;
	public static event Action<string> onBluetoothConnectedToServerEvent;
	public static event Action<string> onBluetoothConnectToServerFailedEvent;
	public static event Action<string> onBluetoothReceiveMessageEvent;

	private static BluetoothManager sInstance;

	private BluetoothLink mLink = NewLink();
	private ENABLE_STATUS mEnableStatus = ENABLE_STATUS.ENABLE_WAIT;
	private CONNECT_STATUS mConnectStatus = CONNECT_STATUS.NONE;
	private bool mEnabling;
	private bool mListenFailed;
	private readonly List<BluetoothLink.Event> mEvents = new List<BluetoothLink.Event>();

	public static BluetoothManager Instance
	{
		get
		{
			if (sInstance == null)
			{
				// One gone with its scene (no OnDestroy) leaves its radio to end here.
				if ((object)sInstance != null) sInstance.mLink.Stop();
				GameObject go = new GameObject("BluetoothManager");
				DontDestroyOnLoad(go);
				sInstance = go.AddComponent<BluetoothManager>();
			}
			return sInstance;
		}
	}

	public ENABLE_STATUS BluetoothStatus { get { return mEnableStatus; } }

	public CONNECT_STATUS ConnectStatus { get { return mConnectStatus; } }

	private static BluetoothLink NewLink()
	{
		string name = Environment.GetEnvironmentVariable("BT_NAME");
		if (string.IsNullOrEmpty(name)) name = Environment.MachineName + "-" + Environment.ProcessId;
		string dir = Environment.GetEnvironmentVariable("BT_DIR");
		if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Path.GetTempPath(), "bt-standin");
		int port;
		if (!int.TryParse(Environment.GetEnvironmentVariable("BT_PORT"), out port)) port = 0;
		return new BluetoothLink(name, dir, port);
	}

	void Update()
	{
		if (mEnabling)
		{
			mEnabling = false;
			mEnableStatus = ENABLE_STATUS.ENABLE_TRUE;
		}
		mEvents.Clear();
		if (mListenFailed)
		{
			mListenFailed = false;
			BluetoothLink.Add(mEvents, BluetoothLink.Kind.ListeningCanceled, null);
		}
		mLink.Pump(Time.deltaTime, mEvents);
		foreach (BluetoothLink.Event e in mEvents)
		{
			Raise(e);
		}
	}

	void OnDestroy()
	{
		mLink.Stop();
		if (sInstance == this) sInstance = null;
	}

	void OnApplicationQuit()
	{
		mLink.Stop();
	}

	private void Raise(BluetoothLink.Event e)
	{
		switch (e.mKind)
		{
		case BluetoothLink.Kind.ListeningCanceled:
			if (onBluetoothListeningCanceledEvent != null) onBluetoothListeningCanceledEvent();
			break;
		case BluetoothLink.Kind.DeviceFound:
			if (onBluetoothDiscoveryDeviceFoundEvent != null) onBluetoothDiscoveryDeviceFoundEvent(e.mText);
			break;
		case BluetoothLink.Kind.DiscoveryFinished:
			if (onBluetoothDiscoveryFinishedEvent != null) onBluetoothDiscoveryFinishedEvent();
			break;
		case BluetoothLink.Kind.ClientConnected:
			mConnectStatus = CONNECT_STATUS.REJECTED;
			if (onBluetoothClientConnectedEvent != null) onBluetoothClientConnectedEvent(e.mText);
			break;
		case BluetoothLink.Kind.ConnectedToServer:
			mConnectStatus = CONNECT_STATUS.CONNECTED;
			if (onBluetoothConnectedToServerEvent != null) onBluetoothConnectedToServerEvent(e.mText);
			break;
		case BluetoothLink.Kind.ConnectToServerFailed:
			if (onBluetoothConnectToServerFailedEvent != null) onBluetoothConnectToServerFailedEvent(e.mText);
			break;
		case BluetoothLink.Kind.Message:
			if (onBluetoothReceiveMessageEvent != null) onBluetoothReceiveMessageEvent(e.mText);
			break;
		}
	}

	/// <summary>Turns the adapter on: BluetoothStatus is ENABLE_WAIT until the next frame.</summary>
	public void initialize()
	{
		mEnableStatus = ENABLE_STATUS.ENABLE_WAIT;
		mEnabling = true;
	}

	/// <summary>Drops the link, stops listening and discovery; events not raised yet are dropped.</summary>
	public void terminate()
	{
		mLink.Stop();
		mListenFailed = false;
		mConnectStatus = CONNECT_STATUS.NONE;
	}

	public void startDiscoverable()
	{
		mLink.SetDiscoverable();
	}

	/// <summary>
	/// Waits for one joiner. timeout -1 (the only form used) is no limit; info (the owner's "ID ...") is not
	/// sent, the device name is.
	/// </summary>
	public void startServer(int timeout, string info)
	{
		if (!mLink.Listen()) mListenFailed = true;
	}

	public void startDiscovery()
	{
		mLink.Discover();
	}

	public void restartDiscovery()
	{
		mLink.Discover();
	}

	public void connect(string address)
	{
		mLink.Connect(address);
	}

	public bool isConnected()
	{
		return mLink.IsConnected;
	}

	/// <summary>True once a made link has dropped (the peer left), until terminate.</summary>
	public bool isDisconnect()
	{
		return mLink.IsDisconnected;
	}

	public bool isServer()
	{
		return mLink.IsServer;
	}

	public void sendMessage(string message)
	{
		mLink.Send(message);
	}
}
