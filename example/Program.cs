// The host's part, not the game's: plays the game from typed commands, one a line, in frames of 1/60 s.
// Points are GUI pixels, origin top-left. PlayerPrefs live in the file that PLAYERPREFS_FILE names.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Scenes.Start(Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "game.prefs");
		Host.Frame();
		string line;
		while (!Host.quit && (line = Console.ReadLine()) != null)
		{
			try
			{
				Run(line);
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
			}
		}
		PlayerPrefs.Save();
	}

	public static void Run(string command)
	{
		string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float[] n = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0).ToArray();
		switch (words.FirstOrDefault())
		{
			case "show":
				Console.WriteLine("scene " + Host.scene);
				foreach (Draw d in Host.draws) Console.WriteLine(d);
				break;
			case "objects":
				foreach (GameObject o in Host.objects) Console.WriteLine(o.name + " " + o.transform.position);
				break;
			case "click":
				Swipe(n[0], n[1], n[0], n[1]);
				Host.Frame();
				break;
			case "swipe":
				Swipe(n[0], n[1], n[2], n[3]);
				Host.Frame();
				break;
			case "move":
				Host.Move(n[0], n[1]);
				Host.Frame();
				break;
			case "key":
				KeyCode key = Enum.Parse<KeyCode>(words[1]);
				Host.Press(key);
				Host.Frame();
				Host.Release(key);
				Host.Frame();
				Host.Frame();
				break;
			case "wait":
				for (int frames = (int)Math.Round(n[0] * 60); frames > 0 && !Host.quit; frames--) Host.Frame();
				break;
			case null:
				break;
			default:
				Console.WriteLine("commands: show, objects, click X Y, swipe X1 Y1 X2 Y2, move X Y, key Escape, wait SECONDS");
				break;
		}
	}

	// Press at the first point, release at the second: a frame each. The commands run one more frame to
	// show what followed, a scene that the release loads among it.
	public static void Swipe(float x1, float y1, float x2, float y2)
	{
		Host.Move(x1, y1);
		Host.PressMouse();
		Host.Frame();
		Host.Move(x2, y2);
		Host.ReleaseMouse();
		Host.Frame();
	}
}
