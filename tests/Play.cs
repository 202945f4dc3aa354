using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The tests share the engine's statics: they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the game as example/ does: its scenes, its typed commands, the host loop.
public abstract class Play
{
	// A new player with the statics that a new process starts with and a PlayerPrefs file of its own, the
	// given prefs set as a saved game would hold them, then the scene loaded. Gives the file.
	protected static string Begin(string scene, params (string key, int value)[] prefs)
	{
		Menu.SoundCheck = true;
		Menu.fromMainMenu = false;
		Menu.listEntrySelected = Startup.listEntrySelected = Levels.target = 0;
		Menu.defaultEntryNumber = Startup.defaultEntryNumber = 0;
		string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
		Scenes.Start(file);
		foreach ((string key, int value) in prefs) PlayerPrefs.SetInt(key, value);
		Application.LoadLevel(scene);
		Host.Frame();
		return file;
	}

	protected static void Run(params string[] commands)
	{
		foreach (string command in commands) Program.Run(command);
	}

	// A swipe from the ball that sends it at the bottle standing at x.
	protected static string Throw(float x) => FormattableString.Invariant($"swipe 640 568 {640 + 178 * x} 368");

	protected static int Pref(string key) => PlayerPrefs.GetInt(key);

	protected static bool Drawn(string text) => Host.draws.Any(d => d.text == text);

	protected static GameObject Find(string name) => GameObject.Find(name);

	protected static List<GameObject> Balls => Host.objects.Where(o => o.name == "Player3(Clone)").ToList();

	protected static GameController Game => (GameController)Find("Main Camera").GetComponent(typeof(GameController));

	protected static string Texture(int bottle) => Game.BottlePlane[bottle].renderer.material.mainTexture.name;

	// Runs frames until done, for at most the given seconds of play.
	protected static void Until(Func<bool> done, float seconds)
	{
		for (int frame = 0; frame < seconds * 60 && !done(); frame++) Host.Frame();
		Assert.True(done());
	}
}
