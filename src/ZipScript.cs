/*
 * Turns whole byte arrays into zlib streams and back using Ionic.Zlib, and extracts
 * password-protected zip archives held in memory using Ionic.Zip. Each method hands its result
 * back through the out array and returns that array's length.
 */
using UnityEngine;

using System.IO;

using Ionic.Zlib;
using Ionic.Zip;

public class ZipScript
{
	public int ZipCompress(out byte[] OutArray,
	                       byte[] InArray)
	{
		int nCompressSize;
		// Empty input is passed through as the same array, with size 0.
		if( InArray.Length == 0 ) {
			OutArray = InArray;
			return 0;
		}
		byte[] new_outArray;
		
		// Inputs of up to 1024 bytes are written in one call and larger ones in 1 KB chunks.
		// Either way the result is one zlib stream of the whole input.
		if( InArray.Length <= (1024*1) ) {
			//１回でいけちゃう時
			MemoryStream msCompress = new MemoryStream();
			// leaveOpen is true so msCompress survives Close. The zlib stream must be closed first
			// to flush its remaining data before ToArray is called.
			ZlibStream zsCompress = new ZlibStream(msCompress, CompressionMode.Compress, CompressionLevel.BestCompression, true);
			zsCompress.Write(InArray, 0, InArray.Length);
			zsCompress.Close();
			new_outArray = msCompress.ToArray();
			nCompressSize = new_outArray.Length;
			OutArray = new_outArray;
			msCompress.Close();
		} else {
			//ダメっぽかったらループ
			MemoryStream msOriginal = new MemoryStream(InArray);
			MemoryStream msCompress = new MemoryStream();
			ZlibStream zsCompress = new ZlibStream(msCompress, CompressionMode.Compress, CompressionLevel.BestCompression, true);
			byte[] buffer = new byte[1024];
			while( true ) {
				int readBytes = msOriginal.Read(buffer, 0, buffer.Length);
				if( readBytes <= 0 )break;
				zsCompress.Write(buffer, 0, readBytes);
			}
			zsCompress.Close();
			new_outArray = msCompress.ToArray();
			nCompressSize = new_outArray.Length;
			msOriginal.Close();
			msCompress.Close();
			OutArray = new_outArray;
		}
		
		return nCompressSize;
	}
	
	public int ZipDecompress( out byte[] OutArray,
	                          byte[] InArray)
	{
		// Empty input returns the same array and 0. Any other input must be a zlib stream, which
		// is read out in 1 KB pieces until Read returns 0.
		if( InArray.Length == 0 ) {
			OutArray = InArray;
			return 0;
		}
		byte[] new_outArray;
		int nDecompressSize;
		
		MemoryStream msOriginal = new MemoryStream(InArray);
		MemoryStream msDecompress = new MemoryStream();
		ZlibStream zsDecompress = new ZlibStream(msOriginal, CompressionMode.Decompress, true);
		byte[] buffer = new byte[1024];
		while( true ) {
			int readBytes = zsDecompress.Read(buffer, 0, buffer.Length);
			if( readBytes <= 0 )break;
			msDecompress.Write(buffer, 0, readBytes);
		}
		
		zsDecompress.Close();
		new_outArray = msDecompress.ToArray();
		
		nDecompressSize = new_outArray.Length;
		
		OutArray = new_outArray;
		
		msOriginal.Close();
		msDecompress.Close();
		
		return nDecompressSize;
	}
	
	/// <summary>
	/// Extracts every entry in archive order into one shared buffer, so the output is all the files
	/// concatenated. Entry names are read as UTF-8, and the password applies to every entry. A
	/// ZipException is logged and rethrown.
	/// </summary>
	static public int ZipDecompress_WithPassword(out byte[] OutArray, byte[] InArray, string password)
	{
		int nDecompressSize;
		MemoryStream msOriginal = new MemoryStream(InArray);
		MemoryStream msDecompress = new MemoryStream();
		ReadOptions readOptions = new ReadOptions();
		readOptions.Encoding = System.Text.Encoding.GetEncoding( "UTF-8" );
		ZipFile zipFile = ZipFile.Read( msOriginal, readOptions);
		zipFile.Password = password;
		
		foreach (ZipEntry theEntry in zipFile) {
			Debug.Log(" FILE "+ theEntry.FileName );
			try {
				theEntry.Extract( msDecompress );
			}
			catch( ZipException ) {
				Debug.Log( "CAN'T DECOMPRESS ZIP" );
				throw;
			}
		}
		OutArray = msDecompress.ToArray();
		nDecompressSize = OutArray.Length;
		
		return nDecompressSize;
	}
	
	/// <summary>
	/// Extracts only entries whose name exactly matches fileName, including any folder path; if
	/// several match, their data is concatenated. No match gives an empty array and 0 rather than
	/// an error.
	/// </summary>
	static public int ZipDecompressFile_WithPassword(out byte[] OutArray, byte[] InArray, string fileName, string password)
	{
		bool bIsFind = false;
		int nDecompressSize;
		MemoryStream msOriginal = new MemoryStream(InArray);
		MemoryStream msDecompress = new MemoryStream();
		ReadOptions readOptions = new ReadOptions();
		readOptions.Encoding = System.Text.Encoding.GetEncoding( "UTF-8" );
		ZipFile zipFile = ZipFile.Read( msOriginal, readOptions);
		zipFile.Password = password;
		
		foreach (ZipEntry theEntry in zipFile) {
			if( theEntry.FileName == fileName ) {
				try {
					theEntry.Extract( msDecompress );
				}
				catch( ZipException ) {
					Debug.Log( "CAN'T DECOMPRESS ZIP" );
					throw;
				}
				bIsFind = true;
			}
		}
		
		if( bIsFind ) {
			OutArray = msDecompress.ToArray();
			nDecompressSize = OutArray.Length;
		} else {
			OutArray = new byte[0];
			nDecompressSize = 0;
		}
		
		return nDecompressSize;
	}
}
