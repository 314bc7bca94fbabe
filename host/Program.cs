// The start: does the engine's part of launching the game. It builds the first scene (a UI camera and the
// object carrying SysManager), runs the frame loop paced at Application.targetFrameRate and reads commands,
// one a line, from standard input.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public static class Program
{
	static volatile bool sEof;

	public static int Main(string[] args)
	{
		string start = null;
		bool fast = false;
		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
				case "--start":
					if (i + 1 >= args.Length) return Usage("--start needs DEBUG or LOGIN");
					start = args[++i].ToUpperInvariant();
					if (start != "DEBUG" && start != "LOGIN") return Usage("--start takes DEBUG or LOGIN");
					break;
				case "--fast":
					fast = true;
					break;
				case "-h":
				case "--help":
					Usage(null);
					Console.WriteLine(Commands.Help);
					return 0;
				default:
					return Usage("unknown option " + args[i]);
			}
		}

		Console.Out.Flush();
		Commands cmd = new Commands();
		cmd.BuildScene(start);
		Console.WriteLine("Game host ready. Type \"help\" for commands.");

		ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
		Thread reader = new Thread(() =>
		{
			string l;
			while ((l = Console.In.ReadLine()) != null) lines.Enqueue(l);
			sEof = true;
		});
		reader.IsBackground = true;
		reader.Start();

		Stopwatch clock = Stopwatch.StartNew();
		double next = 0.0;
		int blocked = 0;
		int afterEof = 0;
		while (!EngineLoop.QuitRequested)
		{
			// Commands run between frames; one that takes frames blocks the next until they have run.
			while (blocked == 0 && !EngineLoop.QuitRequested)
			{
				string line;
				if (!lines.TryDequeue(out line)) break;
				blocked = cmd.Execute(line);
			}
			if (blocked == 0 && sEof && lines.IsEmpty && ++afterEof > 10) break;

			cmd.BeforeFrame();
			EngineLoop.Tick();
			cmd.AfterFrame();
			if (blocked > 0) blocked--;

			if (!fast || (blocked == 0 && lines.IsEmpty && !sEof))
			{
				// Paced in real time (also with --fast while waiting for input, so an idle game doesn't spin).
				next += Time.unscaledDeltaTime;
				double wait = next - clock.Elapsed.TotalSeconds;
				if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
				else if (wait < -0.5) next = clock.Elapsed.TotalSeconds;
			}
			else next = clock.Elapsed.TotalSeconds;
		}
		Console.Out.Flush();
		return 0;
	}

	static int Usage(string error)
	{
		if (error != null) Console.Error.WriteLine("Host: " + error);
		Console.Error.WriteLine("usage: Host [--start DEBUG|LOGIN] [--fast]   (commands on standard input; --fast runs frames without real-time pacing)");
		return error != null ? 2 : 0;
	}
}
