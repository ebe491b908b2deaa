// The host's part: what Unity does for the game and no more. It builds the first scene and each scene the game
// loads from host/Scenes, runs the frame loop, and carries out typed commands as a player would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public static class GameHost
{
	/// Seconds of frames run after the first scene is built, for the app to start and reach its lobby.
	public const float BootSeconds = 5f;
	static GameServer.Server server;

	static string ScenesFolder { get { return Path.Combine(AppContext.BaseDirectory, "Scenes"); } }

	/// Starts the game: the server stand-in when no server address is set, then the first scene and its frames.
	public static void Boot()
	{
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER_URL")))
		{
			server = StartServer();
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
		}
		// Unity loads the game's scripts before the first scene; so does the host (naming no other game type, it would not load them).
		Engine.RunInitializeOnLoadMethods(typeof(App).Assembly);
		Engine.SceneBuilder = BuildScene;
		BuildScene("Start");
		Engine.Run(BootSeconds);
	}

	/// A server stand-in on a free port of 127.0.0.1.
	public static GameServer.Server StartServer()
	{
		var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		probe.Start();
		int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		var started = new GameServer.Server();
		started.Start(port);
		return started;
	}

	/// Stops the frame loop's world and the server stand-in.
	public static void Shutdown()
	{
		if (!Engine.QuitRequested) Engine.Quit();
		if (server != null) { server.Stop(); server = null; Environment.SetEnvironmentVariable("GAME_SERVER_URL", null); }
	}

	/// A scene named X_MainMenu or X_Game is built from MainMenu.scene or Game.scene, any other from its own name,
	/// each with the parts in files beside it named like MainMenu.Part.scene.
	static void BuildScene(string name)
	{
		string scene = name;
		if (!File.Exists(Path.Combine(ScenesFolder, scene + ".scene"))) scene = name.Substring(name.LastIndexOf('_') + 1);
		if (!File.Exists(Path.Combine(ScenesFolder, scene + ".scene"))) { UnityEngine.Debug.LogError("The host has no scene " + name); return; }
		var lines = new List<string>(File.ReadAllLines(Path.Combine(ScenesFolder, scene + ".scene")));
		foreach (string part in Directory.GetFiles(ScenesFolder, scene + ".*.scene").OrderBy(f => f, StringComparer.Ordinal))
			lines.AddRange(File.ReadAllLines(part));
		Engine.BuildScene(lines.ToArray());
	}

	/// Carries out one typed command and writes what it shows; returns false on quit.
	public static bool Execute(string line, TextWriter output)
	{
		string[] parts = line.Trim().Split(new[] { ' ' }, 2);
		string arg = parts.Length > 1 ? parts[1].Trim() : "";
		switch (parts[0].ToLowerInvariant())
		{
			case "":
				return true;
			case "quit":
				Shutdown();
				output.WriteLine("bye");
				return false;
			case "wait":
				float seconds;
				if (!float.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds)) seconds = 1f;
				Engine.Run(seconds);
				output.WriteLine("waited " + seconds + "s");
				return true;
			case "tap":
				GameObject target = FindTarget(arg);
				if (target == null) { output.WriteLine("no active object " + arg); return true; }
				output.WriteLine((Tap(target) ? "tapped " : "not tappable ") + PathOf(target));
				return true;
			case "hold":
				string[] held = arg.Split(' ');
				float holdFor;
				GameObject pressed = FindTarget(held[0]);
				if (pressed == null) { output.WriteLine("no active object " + held[0]); return true; }
				if (held.Length < 2 || !float.TryParse(held[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out holdFor)) holdFor = 2f;
				if (!UICamera.SimulatePress(pressed, true)) { output.WriteLine("not tappable " + PathOf(pressed)); return true; }
				Engine.Run(holdFor);
				UICamera.SimulatePress(pressed, false);
				Engine.Step();
				output.WriteLine("held " + PathOf(pressed) + " " + holdFor + "s");
				return true;
			case "type":
				string[] typed = arg.Split(new[] { ' ' }, 2);
				GameObject field = FindTarget(typed[0]);
				if (field == null) { output.WriteLine("no active object " + typed[0]); return true; }
				Tap(field);
				UICamera.Notify(UICamera.selectedObject, "OnInput", (typed.Length > 1 ? typed[1] : "") + "\n");
				Engine.Step();
				output.WriteLine("typed into " + PathOf(field));
				return true;
			case "background":
				float away;
				if (!float.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out away)) away = 5f;
				Engine.Pause(true);
				Engine.Run(away);
				Engine.Pause(false);
				Engine.Step();
				output.WriteLine("back after " + away + "s in the background");
				return true;
			case "show":
				Show(output);
				return true;
			default:
				output.WriteLine("commands: tap <name or path>, hold <name or path> <seconds>, type <name or path> <text>, wait <seconds>, show, quit");
				return true;
		}
	}

	static GameObject FindTarget(string nameOrPath)
	{
		return GameObject.Find(nameOrPath) ?? Engine.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && PathOf(g).EndsWith("/" + nameOrPath));
	}

	/// A touch as NGUI sends it: press, select, release, click; then one frame.
	public static bool Tap(GameObject target)
	{
		bool sent = UICamera.SimulateClick(target);
		Engine.Step();
		return sent;
	}

	public static string PathOf(GameObject go)
	{
		var names = new List<string>();
		for (Transform t = go.transform; t != null; t = t.parent) names.Insert(0, t.gameObject.name);
		return string.Join("/", names);
	}

	/// What the screen holds: the scene, the open windows, and the active labels and sprites.
	public static void Show(TextWriter output)
	{
		GameObject[] active = Engine.SceneObjects().Where(g => g.activeInHierarchy).ToArray();
		output.WriteLine("scene: " + Application.loadedLevelName);
		var windows = active.Where(g => g.GetComponents<MonoBehaviour>().Any(c => c.enabled && IsWindow(c.GetType()))).Select(PathOf).ToArray();
		output.WriteLine("windows: " + (windows.Length == 0 ? "none" : string.Join(", ", windows)));
		foreach (GameObject g in active)
		{
			foreach (UILabel l in g.GetComponents<UILabel>()) if (l.enabled) output.WriteLine("label " + PathOf(g) + " = \"" + l.text + "\"");
			foreach (UISprite s in g.GetComponents<UISprite>()) if (s.enabled) output.WriteLine("sprite " + PathOf(g) + " = " + s.spriteName);
			foreach (EasyFontTextMesh t in g.GetComponents<EasyFontTextMesh>()) if (t.enabled) output.WriteLine("text " + PathOf(g) + " = \"" + t.Text + "\"");
		}
	}

	static bool IsWindow(Type t)
	{
		for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			if (t.Name.EndsWith("Window") && !t.Name.EndsWith("ShowWindow") || t.Name.EndsWith("Popup") || t.Name.EndsWith("PopUp")) return true;
		return false;
	}
}
