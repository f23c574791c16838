using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the game as the Player does: its levels, its commands, a PlayerPrefs file of the test's own.
public abstract class LevelTest : IDisposable {
	readonly string prefsPath = Path.GetTempFileName();

	protected LevelTest() {
		Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefsPath);
		Environment.SetEnvironmentVariable("INTERNET_CHECK_URL", "http://127.0.0.1:" + FreePort() + "/");
	}

	public void Dispose() { File.Delete(prefsPath); }

	protected string prefsFile { get { return File.ReadAllText(prefsPath); } }

	protected static int FreePort() {
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}

	// A fresh start of the game, as a new process would have, at this level, from these saved lines.
	protected void Load(int level, params string[] prefs) {
		File.WriteAllLines(prefsPath, prefs);
		Engine.Reset();
		foreach (var field in new[] { "_isInited", "ListnersAdded" }) typeof(PazarYeri).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		Levels.Register();
		Application.LoadLevel(level);
	}

	protected static void Run(params string[] commands) {
		foreach (var command in commands) Program.Run(command);
	}

	// What the commands print.
	protected static string Output(params string[] commands) {
		var console = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try { Run(commands); } finally { Console.SetOut(console); }
		return output.ToString();
	}

	protected static T Get<T>(string name) where T : Component {
		return Engine.scene.Last(go => go.name == name).GetComponent<T>();
	}

	protected static GameObject Object(string name) { return Engine.scene.LastOrDefault(go => go.name == name); }
}
