// The host's part, not the game's: the scenes that Unity would load from the project's scene files, built in
// code (shared/scenes.md) with blank placeholder art named after the field that holds it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Add puts these values into any public field of these names, on whatever component it
	/// attaches. A script with a field named bombLevel therefore starts with 3.
	/// </summary>
	static readonly Dictionary<string, int> levels = new Dictionary<string, int> { ["shieldLevel"] = 2, ["bombLevel"] = 3, ["bonusLevelInterval"] = 4 };

	// Starts the player on a 1280 × 720 screen with its PlayerPrefs in the given file, at scene 0.
	public static void Start(string prefsFile)
	{
		Screen.width = 1280;
		Screen.height = 720;
		Host.Start(prefsFile, ("MainMenuChecking", () => One<Menu>()), ("Startup", () => One<Startup>()), ("Main", MainScene),
			("Levels", () => One<Levels>()), ("BombHit", () => One<BombHit>()));
	}

	/// <summary>
	/// A scene of one object named after the component type: One&lt;Menu&gt;() gives an object
	/// "Menu" that holds its Transform and a Menu filled in by Add.
	/// </summary>
	static GameObject[] One<T>() where T : Component, new()
	{
		var o = new GameObject(typeof(T).Name);
		Add<T>(o);
		return new[] { o };
	}

	static T Art<T>(string name) where T : UnityEngine.Object, new() => new T { name = name };

	/// <summary>
	/// Copies are numbered from 0: Art&lt;Texture2D&gt;("Bottels", 3) gives Bottels0, Bottels1 and
	/// Bottels2.
	/// </summary>
	static T[] Art<T>(string name, int count) where T : UnityEngine.Object, new() => Enumerable.Range(0, count).Select(i => Art<T>(name + i)).ToArray();

	// Attaches a component with the inspector's values: placeholder art and styles, and the three levels.
	static T Add<T>(GameObject o) where T : Component, new()
	{
		T c = o.AddComponent<T>();
		// GetFields without flags returns only public fields, static ones included, so private
		// fields keep their initial values.
		foreach (FieldInfo f in typeof(T).GetFields())
		{
			if (f.FieldType == typeof(GUISkin))
				f.SetValue(c, new GUISkin { name = f.Name, customStyles = Enumerable.Range(0, 6).Select(i => new GUIStyle { name = "custom" + i }).ToArray() });
			else if (f.FieldType == typeof(GUIStyle))
				f.SetValue(c, new GUIStyle { name = f.Name });
			else if (f.FieldType == typeof(Texture) || f.FieldType == typeof(Texture2D) || f.FieldType == typeof(AudioClip))
				f.SetValue(c, Activator.CreateInstance(f.FieldType));
			// Any art that is still unnamed takes its field's name, whether it was made just above
			// or by the component's own initializer.
			if (f.GetValue(c) is UnityEngine.Object art && art.name == null) art.name = f.Name;
			// This runs last, so a level value wins over anything set earlier for that field.
			if (levels.ContainsKey(f.Name)) f.SetValue(c, levels[f.Name]);
		}
		return c;
	}

	static GameObject Obj(string name, float x, float y, float z)
	{
		var o = new GameObject(name);
		o.transform.position = new Vector3(x, y, z);
		return o;
	}

	static GameObject Look(GameObject o)
	{
		// Every object that needs drawing gets a material named after it.
		o.AddComponent<Renderer>().material = Art<Material>(o.name);
		return o;
	}

	static GameObject Box(GameObject o, float width, float height, float depth, bool trigger)
	{
		Collider c = o.AddComponent<Collider>();
		c.size = new Vector3(width, height, depth);
		c.isTrigger = trigger;
		return o;
	}

	static TextMesh Popup(string name)
	{
		// Look runs first so that the popup has a renderer. The TextMesh is returned because the
		// bottles hold each popup by its text.
		GameObject o = Look(new GameObject(name));
		o.AddComponent<Popup>();
		return o.AddComponent<TextMesh>();
	}

	static IEnumerable<GameObject> MainScene()
	{
		// PlayerDestroy is a trigger 40 wide, 20 high and 1 deep at z 15. It spans x from -20 to
		// 20, just past the bottle row at z 13.
		GameObject camera = Obj("Main Camera", 0, 0, 0), spawn = Obj("SpwanPoint", 0, -1, 3), toop = Obj("Toop", 0.6f, -1, 3),
			timeupPos = Obj("timeupPos", 0, 0, 5), yesPos = Obj("yesPos", -1, 0.5f, 13), bravoPos = Obj("bravoPos", 1, 0.5f, 13),
			end = Box(Obj("PlayerDestroy", 0, 0, 15), 40, 20, 1, true);
		Add<PlayerDestroy>(end);
		camera.AddComponent<Camera>().nearClipPlane = 0.01f;
		camera.AddComponent<AudioSource>();
		// The controller sits on the camera object, which is the only object here with a Camera,
		// so Camera.main finds it.
		GameController game = Add<GameController>(camera);
		game.maxBottle = 7;
		game.Bottels = Art<Texture2D>("Bottels", 3);
		game.BrokenBottels = Art<Texture2D>("BrokenBottels", 3);
		game.BrokenBottelsAnimation = Art<Material>("BrokenBottelsAnimation", 3);
		// The player, shield, bomb and effect objects are left out of the returned list, so they
		// are not in the scene. They are reached only through the controller's fields.
		game.BrokeAnimation = Look(new GameObject("BrokeAnimation"));
		game.stars = Look(new GameObject("stars"));
		game.TimeupObj = Look(new GameObject("TimeupObj"));
		game.TimeupObj.AddComponent<TimeUP>();
		// The player's box is solid and is the only object given a Rigidbody. A trigger contact
		// needs a rigidbody on one side.
		game.Player = Look(Box(new GameObject("Player3"), 0.4f, 0.4f, 0.4f, false));
		game.Player.AddComponent<Player>();
		game.Player.AddComponent<Rigidbody>();
		game.shield = Box(new GameObject("Shield"), 1, 1, 0.5f, true);
		game.shield.AddComponent<AudioSource>();
		Add<Shield>(game.shield);
		game.bombObj = Box(new GameObject("Bomb"), 1, 2.5f, 0.5f, true);
		game.bombObj.AddComponent<AudioSource>();
		Add<Bomb>(game.bombObj).bombAnimation = Look(new GameObject("bombAnimation"));
		game.Toop = toop;
		game.SpwanPoint = spawn.transform;
		game.timeupPos = timeupPos.transform;
		TextMesh scorePop = Popup("scorePop"), yesPop = Popup("yesPop"), bravoPop = Popup("bravoPop");
		// Seven bottles, matching maxBottle, sit at x = i - 3: Bottle0 at -3, Bottle3 at 0 and
		// Bottle6 at 3, all at y -1 and z 13. Each bottle learns its index through myPosition.
		game.BottlePlane = Enumerable.Range(0, 7).Select(i =>
		{
			GameObject bottle = Look(Box(Obj("Bottle" + i, i - 3, -1, 13), 1, 1, 0.5f, true));
			bottle.AddComponent<AudioSource>();
			bottle.AddComponent<Animation>();
			BottleColider colider = Add<BottleColider>(bottle);
			colider.myPosition = i;
			// All the bottles share the three popups and the two anchor transforms.
			colider.scorePop = scorePop;
			colider.yesPop = yesPop;
			colider.bravoPop = bravoPop;
			colider.yesPos = yesPos.transform;
			colider.bravoPos = bravoPos.transform;
			return bottle;
		}).ToArray();
		// The scene's objects are returned in wake order, camera first. The bottles are also kept
		// in game.BottlePlane.
		return new[] { camera, spawn, toop, timeupPos, yesPos, bravoPos, end }.Concat(game.BottlePlane);
	}
}
