// The start: settings from the command line or the environment, then typed commands on standard input.
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		// Options come in pairs; a final option with no value is ignored. Each overrides its
		// environment variable for this process.
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			switch (args[i])
			{
				case "--world": Environment.SetEnvironmentVariable("GAME_WORLD", args[i + 1]); break;
				case "--server": Environment.SetEnvironmentVariable("GAME_SERVER", args[i + 1]); break;
				case "--prefs": Environment.SetEnvironmentVariable("GAME_PREFS", args[i + 1]); break;
				case "--partner": Environment.SetEnvironmentVariable("PARTNER_SIGNIN", args[i + 1]); break;
				case "--tutorial": Environment.SetEnvironmentVariable("GAME_TUTORIAL", args[i + 1]); break;
				case "--registration": Environment.SetEnvironmentVariable("GAME_REGISTRATION", args[i + 1]); break;
				default: Console.Error.WriteLine("options: --world FILE, --server NAME, --prefs FILE, --partner 1, --tutorial FILE, --registration 1"); return 2;
			}
		}
		UnityEngine.PlayerPrefs.FilePath = Environment.GetEnvironmentVariable("GAME_PREFS") ?? "player.prefs";
		GameHost host = new GameHost();
		host.Start();
		Console.WriteLine("ready: call TYPE METHOD [ARGS], click PATH, set PATH VALUE, add TYPE..., show [PATH], wait SECONDS, quit");
		string line;
		while (!UnityEngine.EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
		{
			// Adds a newline only where the output lacks one; empty output prints nothing.
			try { string shown = host.Execute(line); Console.Write(shown.Length == 0 || shown.EndsWith("\n") ? shown : shown + "\n"); }
			catch (Exception e) { Console.WriteLine("error: " + e.Message); }
			// Ends every command's output, an error included, with "> " and the command.
			Console.WriteLine("> " + line.Trim());
		}
		UnityEngine.PlayerPrefs.Save();   // as Unity saves them when the application quits
		return 0;
	}
}
