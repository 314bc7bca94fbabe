/*
 * Checks that a saved value whose stored bytes are altered loads back as an empty string.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The save text over the PlayerPrefs file, as SysManager.SaveVar/LoadVar use it.
[Collection("engine")]
public class SaveTests
{
	public SaveTests() { TestEnv.Fresh(); }

	[Fact]
	public void DamagedValueIsRejected()
	{
		LocalSaveLoadScript.Save("sv", "hello world");
		string raw = PlayerPrefs.GetString("sv");
		// Undoes the URL-safe alphabet and pads to a multiple of four; a length of 10 pads to 12.
		byte[] b = Convert.FromBase64String(raw.Replace('-', '+').Replace('_', '/').PadRight((raw.Length + 3) / 4 * 4, '='));
		// Changes the last byte so the stored value is damaged but still parses.
		b[b.Length - 1] ^= 0x55;
		PlayerPrefs.SetString("sv", Convert.ToBase64String(b));
		Assert.Equal(string.Empty, LocalSaveLoadScript.Load("sv"));
	}
}
