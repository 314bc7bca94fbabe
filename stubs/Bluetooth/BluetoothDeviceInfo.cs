// Stand-in for the game's Bluetooth device wrapper (absent with its native plug-in): BluetoothDeviceInfo, the
// device text the events carry, "<name>,<address>" (the address is after the last comma; here 127.0.0.1:<port>).
// Not the real wrapper.
public class BluetoothDeviceInfo
{
	public string mName;
	public string mAddress;

	public BluetoothDeviceInfo(string deviceinfo)
	{
		int comma = deviceinfo.LastIndexOf(',');
		mName = comma < 0 ? deviceinfo : deviceinfo.Substring(0, comma);
		mAddress = comma < 0 ? string.Empty : deviceinfo.Substring(comma + 1);
	}
}
