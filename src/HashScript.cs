/*
 * Returns the 20-byte SHA-1 hash of the string's UTF-8 bytes.
 */
using System.Security.Cryptography;
using System.Text;


public class HashScript
{
	public static byte[] CalcHash_SHA1( string str )
	{
		byte[] bHash_SHA1;
		
		byte[] bin_data = Encoding.UTF8.GetBytes( str );
		
		// SHA1生成クラスのインスタンス生成
		SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();
		
		// SHA1のハッシュ値を取得
		bHash_SHA1 = sha1.ComputeHash( bin_data );
		
		// SHA1生成クラスの解放
		sha1.Clear();
		
		return bHash_SHA1;
	}
}
