/*
 * Wraps .NET Base64 conversion with an optional URL-safe alphabet, and encodes strings as UTF-8
 * bytes. When repflag is true, encoding swaps '/' for '_' and '+' for '-', and decoding swaps them
 * back before parsing; '=' padding is kept either way.
 */
using UnityEngine;
using System.Text;

public class Base64Script
{
	///<summary>
	/// base 64转换 byte[] 
	///字符串编码可以 替换为utf8编码算法Encoding.Unicode.GetBytes(str);
	///</summary>
	public string Base64Encoding( byte[] InArray, bool repflag = true)
	{
		if( repflag == true )
		{
			return System.Convert.ToBase64String(InArray).Replace("/", "_").Replace("+", "-");
		}
		return System.Convert.ToBase64String(InArray);
	}
	
	///<summary>
	///base64转换 字符串
	///字符串编码可以 替换为utf8编码算法Encoding.Unicode.GetBytes(str);
	///</summary>
	public string  Base64Encoding(string  InString, bool repflag = true)
	{
		System.Text.Encoding engcoding = System.Text.Encoding.UTF8;
		if( repflag == true )
		{
			return System.Convert.ToBase64String(engcoding.GetBytes(InString)).Replace("/", "_").Replace("+", "-");
		}
		return System.Convert.ToBase64String(engcoding.GetBytes(InString));
	}
	
	///<summary>
	///base64得到原来的 bytes[]
	///解密utf8字符串编码算法改为Encoding.Unicode.GetString(fromBase64);
	///</summary>
	public bool  Base64Decoding(out byte[] OutArray, string  Instring,bool repflag = true)
	{
		try
		{
			// The repflag passed here must match the one used to encode; URL-safe text decoded
			// with repflag false contains '-' or '_', which throws and makes this return false.
			if( repflag == true )
			{
				OutArray = System.Convert.FromBase64String(Instring.Replace("_", "/").Replace("-", "+"));
			}
			else{
				OutArray = System.Convert.FromBase64String(Instring);
			}
		}
		catch(System.FormatException)
		{
			// Even on failure OutArray gets a new 4-byte array, so callers must check the return
			// value rather than the array.
			OutArray = new byte[4];
			return false;
		}
		catch(System.Exception)
		{
			OutArray = new byte[4];
			return false;
		}
		return true;
	}
}
