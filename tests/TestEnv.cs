using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[CollectionDefinition("engine", DisableParallelization = true)]
public class EngineCollection { }

// Each test starts on an empty scene with its own PlayerPrefs file.
public static class TestEnv
{
	public static string Dir;

	// The repository's folder (Resources, download content), wherever the tests were built to.
	public static readonly string Repo = Path.GetDirectoryName(Path.GetDirectoryName(SourceFile()));

	public static void Fresh()
	{
		Dir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Dir);
		Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.Combine(Dir, "playerprefs.json"));
		EngineLoop.ResetAll();
	}

	// The game reads the repository's Resources and download content.
	public static void UseRepo()
	{
		Environment.SetEnvironmentVariable("GAME_RESOURCES", Path.Combine(Repo, "Resources"));
		Environment.SetEnvironmentVariable("GAME_CONTENT", Path.Combine(Repo, "content"));
	}

	// The server stand-in started in this process on the test's folder, the game's proxy pointing at it; returns
	// its port.
	public static int Serve()
	{
		int port = Program.Start(Path.Combine(Dir, "srv"));
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
		return port;
	}

	static string SourceFile([CallerFilePath] string path = "")
	{
		return path;
	}
}
