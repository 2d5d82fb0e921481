// Starts the program as the host does (same scene, same game-server stand-in) in a clean state for each test.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Support
{
	static readonly List<(FieldInfo field, object value, bool empty)> statics = Snapshot();

	static List<(FieldInfo, object, bool)> Snapshot()
	{
		List<(FieldInfo, object, bool)> list = new List<(FieldInfo, object, bool)>();
		foreach (Type t in typeof(FootballManager).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition && t.Namespace != "GameServer"))
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsLiteral) list.Add((f, f.GetValue(null), f.GetValue(null) is ICollection c && c.Count == 0 && !(c is Array)));
		return list;
	}

	/// <summary>Every static of the game back to its value at load (collections emptied), as a fresh process has it.</summary>
	static void ResetStatics()
	{
		foreach ((FieldInfo field, object value, bool empty) in statics)
		{
			if (field.IsInitOnly) { if (empty) value.GetType().GetMethod("Clear").Invoke(field.GetValue(null), null); }
			else field.SetValue(null, empty ? Activator.CreateInstance(value.GetType()) : value);
		}
	}

	/// <summary>A clean start of the program; the host is returned for typed commands.</summary>
	public static GameHost Start(Action<GameServer.Server> prepare = null, bool freshServer = true)
	{
		EngineLoop.Reset();
		ResetStatics();
		if (freshServer) GameServer.Server.Reset();
		prepare?.Invoke(GameServer.Server.Instance);
		GameHost host = new GameHost();
		host.Start();
		return host;
	}

	/// <summary>Starts, logs in as a guest and waits until the game window is open.</summary>
	public static GameHost InGame(Action<GameServer.Server> prepare = null)
	{
		GameHost host = Start(prepare);
		host.Execute("call UILogin OnGuestLoginClick");
		SaveConstructor(host);
		return host;
	}

	/// <summary>After a login: saves the logo and both kits the constructor offers, and waits for the game window.</summary>
	public static void SaveConstructor(GameHost host)
	{
		host.Wait(1);
		host.Execute("call UIWndConstructor LogoSaveClicked");
		host.Execute("call UIWndConstructor ShirtSaveClicked");
		host.Execute("call UIWndConstructor ShirtSaveClicked");
		host.Wait(1);
	}

	/// <summary>What the game logs (Debug.Log* go to standard error) while run runs.</summary>
	public static string Logged(Action run)
	{
		System.IO.TextWriter err = Console.Error;
		System.IO.StringWriter log = new System.IO.StringWriter();
		Console.SetError(log);
		try { run(); } finally { Console.SetError(err); }
		return log.ToString();
	}

	public static string Screen(string path = null)
	{
		return GameHost.Show(path == null ? null : GameHost.Find(path));
	}
}
