/*
 * Stores strings in PlayerPrefs in a lightly disguised form. Save compresses the UTF-8 text with
 * ZipScript, frames it with check bytes and Base64-encodes it, and Load reverses these steps.
 */
using System.Text;
using UnityEngine;

public class LocalSaveLoadScript : MonoBehaviour 
{
	/// <summary>
	/// With isSaveNow false, the value is only set and reaches disk at the next PlayerPrefs.Save.
	/// Always returns true.
	/// </summary>
	public static bool Save(string keyString, string valueString, bool isSaveNow = true)
	{
		string shuffledValue = ShuffleStringEncode(valueString);
		PlayerPrefs.SetString(keyString, shuffledValue);
		
        if(isSaveNow)
		    PlayerPrefs.Save();
		
		return true;
	}
	
	public static string Load(string keyString)
	{
		// A missing key returns the literal "none" without decoding, so callers compare against
		// it.
		string result = PlayerPrefs.GetString(keyString, "none");
		if(result == "none")
			return result;
		return ShuffleStringDecode(result);
	}
	
	private static string ShuffleStringEncode(string str)
	{
		ZipScript zip = new ZipScript();
		Base64Script base64 = new Base64Script();
		byte[] zibiraStr;
		zip.ZipCompress(out zibiraStr, Encoding.UTF8.GetBytes(str));
		
		// Frame layout: two fixed bytes, then a copy of compressed byte 3, the compressed data,
		// and the same byte again at the end. For example, 20 compressed bytes become 24 framed
		// bytes.
		byte[] addString1 = new byte[3];
		byte[] addString2 = new byte[1];
		byte[] passString = new byte[addString1.Length + zibiraStr.Length + addString2.Length];
		
		addString1[0] = 0x78;//アスキーでx,check across
		addString1[1] = 0x9C;
		addString1[2] = zibiraStr[3];//check Across
		
		addString2[0] = zibiraStr[3];//check Across
		
		addString1.CopyTo(passString, 0);
		zibiraStr.CopyTo(passString, addString1.Length);
		addString2.CopyTo(passString, addString1.Length + zibiraStr.Length);
		
		return base64.Base64Encoding(passString, true);
	}
	
	private static string ShuffleStringDecode(string str)
	{
		ZipScript zip = new ZipScript();
		Base64Script base64 = new Base64Script();
		byte[] zibiraStr;
		
		base64.Base64Decoding(out zibiraStr, str, true);
		
		byte[] decode;
		
		byte[] noAddString = new byte[zibiraStr.Length - 3 - 1];
		// The copy of compressed byte 3 sits at index 6 of the framed data, after the 3-byte
		// prefix. All four checks must hold, or the stored value yields an empty string.
		if(zibiraStr[0] == 0x78 && zibiraStr[1] == 0x9C && zibiraStr[2] == zibiraStr[0x06] && zibiraStr[zibiraStr.Length - 1] == zibiraStr[0x06])
		{
			System.Array.Copy(zibiraStr, 3, noAddString, 0, zibiraStr.Length - 3 - 1);
		}
		else
			return string.Empty;
		
		zip.ZipDecompress(out decode, noAddString);

		return Encoding.UTF8.GetString(decode);
	}
}
