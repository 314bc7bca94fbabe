using System;
using System.IO;
using UnityEngine;
using Xunit;

[CollectionDefinition("engine", DisableParallelization = true)]
public class EngineCollection { }

// Each test starts on an empty scene with its own PlayerPrefs file.
public static class TestEnv
{
	public static string Dir;

	public static void Fresh()
	{
		Dir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Dir);
		Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.Combine(Dir, "playerprefs.json"));
		EngineLoop.ResetAll();
	}
}
