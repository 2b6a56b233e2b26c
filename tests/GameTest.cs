// Shared set-up: the example's scenes through Host, the server stand-in in-process on a free loopback port
// (a fresh one for each test), and the example's own command console to drive them.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The tests share statics, environment variables, PlayerPrefs and Console.Out, so tests of this
/// collection must never run at the same time.
/// </summary>
[CollectionDefinition("game", DisableParallelization = true)]
public class GameCollection { }

[Collection("game")]
public abstract class GameTest : IDisposable
{
	protected readonly GameServer Server;
	/// <summary>
	/// Each test gets its own folder, which Server serves to GET requests by file name; the type is
	/// chosen from the extension alone.
	/// </summary>
	protected readonly string Pictures = Directory.CreateTempSubdirectory("pictures").FullName;
	readonly StringWriter output = new StringWriter();
	readonly Commands commands;
	// the game's statics as the process starts, put back for each test (a type initializer does not run twice)
	static readonly (FieldInfo field, object value)[] statics = new[] { typeof(BBStaticVariable), typeof(BBStaticVariableTorneo) }
		.SelectMany(t => t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static))
		.Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, f.GetValue(null))).ToArray();

	protected GameTest()
	{
		SceneList.RegisterAll();
		Host.Quiet = true;
		Host.Reset();
		PlayGameServices.reset();
		foreach (var (field, value) in statics) field.SetValue(null, value);
		Environment.SetEnvironmentVariable("BB_DATA_DIR", Directory.CreateTempSubdirectory("data").FullName);
		Server = new GameServer(Pictures);
		// Start the server only after all state is reset, so that no request can reach it
		// half-set.
		ServerUp();
		commands = new Commands(output);
	}

	/// <summary>
	/// Start(0) picks a free loopback port, which may differ at each call, so the URL must be set
	/// again after every restart.
	/// </summary>
	protected void ServerUp() => Environment.SetEnvironmentVariable("BB_SERVER_URL", "http://127.0.0.1:" + Server.Start(0));

	/// <summary>A closed port: every request is refused.</summary>
	protected void ServerDown()
	{
		Server.Stop();
		// Stopping alone would leave the URL on the old port, which another listener could take;
		// port 1 gives a refused connection instead.
		Environment.SetEnvironmentVariable("BB_SERVER_URL", "http://127.0.0.1:1");
	}

	/// <summary>Runs example commands; returns what they printed.</summary>
	protected string Run(params string[] lines)
	{
		// Cleared first, so the result holds only what this call's lines printed.
		output.GetStringBuilder().Clear();
		foreach (string line in lines) commands.Run(line);
		return output.ToString();
	}

	/// <summary>A form post to a server page, as the game's scripts send it.</summary>
	protected static string Post(string url, params string[] fields)
	{
		var form = new WWWForm();
		// Fields go in name, value pairs; an odd count throws on fields[i + 1].
		for (int i = 0; i < fields.Length; i += 2) form.AddField(fields[i], fields[i + 1]);
		return new WWW(url, form).text;
	}

	/// <summary>What `act` printed on standard output (the browser's and the Play Games screens' part).</summary>
	protected static string Printed(Action act)
	{
		TextWriter before = System.Console.Out;
		var captured = new StringWriter();
		System.Console.SetOut(captured);
		// The finally puts Console.Out back even when act throws, or later tests would print into
		// this writer.
		try { act(); }
		finally { System.Console.SetOut(before); }
		return captured.ToString();
	}

	protected static T Get<T>(string name) => Host.FindAny(name).GetComponent<T>();
	protected static bool Active(string name) => Host.FindAny(name).activeInHierarchy;
	protected static string Text(string name) => Get<UILabel>(name).text;

	public void Dispose() => Server.Stop();
}
