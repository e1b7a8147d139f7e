// Console host that plays the Unity engine's part: it loads the scenes of Scenes.cs, steps frames
// of 0.02 s and feeds the taps, triggers and collisions typed as commands, one a line, then prints
// what a person would see.
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public class Host
{
	/// <summary>
	/// Engine, PlayerPrefs, Screen and the ad list are static, so each new Host puts them back as
	/// at the application's start; without this, one run's prefs, scene and ads would leak into the
	/// next.
	/// </summary>
	public Host()
	{
		Engine.Reset();
		AdmobAd.Instance().asked.Clear();
		Screen.width = 800;
		Screen.height = 480;
		Engine.build = Scenes.Build;
		Resources.source = Scenes.Prefab;
	}

	public static void Main(string[] args)
	{
		var host = new Host();
		TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
		for (string line; (line = input.ReadLine()) != null;)
		{
			// Text after a '#' is a comment, so blank and comment-only lines are neither echoed
			// nor run.
			if (line.Split('#')[0].Trim() == "") continue;
			Console.WriteLine("> " + line);
			// A failing command, such as one missing an argument, prints its error and the loop
			// goes on with the next line.
			try { Console.Write(host.Run(line)); }
			catch (Exception e) { Console.WriteLine("error: " + e.Message); }
		}
	}

	/// <summary>Carries out one command and returns what the screen and the game's state show after it.</summary>
	public string Run(string line)
	{
		string[] w = line.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		// The car is found before the command runs, counting inactive objects too; it is null when
		// no race scene is loaded.
		GameObject car = Engine.All<mainSceneScript>(false).Select(s => s.currentVhicle).FirstOrDefault();
		if (w.Length == 0) return "";
		if (car == null && new[] { "enter", "leave", "hit", "drive" }.Contains(w[0])) return "no race scene is loaded\n";
		switch (w[0])
		{
			case "screen": Screen.width = int.Parse(w[1]); Screen.height = int.Parse(w[2]); break;
			case "pref": PlayerPrefs.all[w[1]] = Value(w[2]); break;
			case "load": Engine.Load(w[1]); break;
			// Seconds become whole frames of Engine.Step: "wait 1.5" runs 75 frames and "wait 0.1"
			// runs 5.
			case "wait": for (int i = (int)Math.Round(float.Parse(w[1]) / Engine.Step); i > 0; i--) Engine.Frame(null); break;
			case "tap": Engine.Frame(new Vector2(float.Parse(w[1]), float.Parse(w[2]))); break;
			case "enter":
			case "leave":
				// GameObject.Find skips inactive objects, so a trigger that is still hidden, such
				// as a later checkpoint, gives the error line instead.
				GameObject trigger = GameObject.Find(w[1]);
				if (trigger == null || trigger.GetComponent<Collider>() == null) return "no active trigger " + w[1] + "\n";
				Engine.Send(car, w[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", trigger.GetComponent<Collider>());
				Engine.Frame(null);
				break;
			case "hit":
				Vector3 p = car.transform.position;
				// The second number lifts the contact above the car's position and the first is
				// the impact speed along z: "hit 10 0.5" hits at 10 with the contact 0.5 up.
				var contact = new ContactPoint { point = new Vector3(p.x, p.y + float.Parse(w[2]), p.z) };
				Engine.Send(car, "OnCollisionEnter", new Collision { relativeVelocity = new Vector3(0, 0, float.Parse(w[1])), contacts = new[] { contact } });
				Engine.Frame(null);
				break;
			case "drive":
				// Nothing is simulated, so the speed and rpm are set directly and one frame lets
				// the scripts read them.
				car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, float.Parse(w[1]));
				car.GetComponent<Drivetrain>().rpm = float.Parse(w[2]);
				Engine.Frame(null);
				break;
			case "tilt": Input.acceleration = new Vector3(float.Parse(w[1]), float.Parse(w[2]), 0); Engine.Frame(null); break;
			default: return "unknown command " + w[0] + "\n";
		}
		// Only commands that get this far print the state; unknown commands and car commands
		// outside a race return their error line alone.
		return State();
	}

	static object Value(string text)
	{
		int i;
		float f;
		// Trying int first keeps "1" an int, which PlayerPrefs.GetInt needs; "500.5" becomes a
		// float and anything else a string.
		if (int.TryParse(text, out i)) return i;
		if (float.TryParse(text, out f)) return f;
		return text;
	}

	static string Show(Rect r) { return $"{Math.Round(r.x)},{Math.Round(r.y)} {Math.Round(r.width)}x{Math.Round(r.height)}"; }

	/// <summary>The level, the last frame's GUI, the visible GUITextures (from the top-left) and
	/// GUITexts, the prefs, the ads asked for and, in a race, the car.</summary>
	static string State()
	{
		var o = new StringBuilder("level " + Application.loadedLevelName + (Engine.roots.Count == 0 ? " (no scene for it here)" : "") + "\n");
		if (Application.hasQuit) o.Append("application quit\n");
		foreach (var d in GUI.drawn) o.Append($"gui {d.kind} \"{d.text}\" {Show(d.rect)}\n");
		// A GUITexture whose inset has zero size is left out, as is any inactive one, so hidden
		// buttons don't print.
		foreach (GUITexture t in Engine.All<GUITexture>(true).Where(t => t.pixelInset.width != 0 || t.pixelInset.height != 0))
		{
			Rect r = t.screenRect;
			// screenRect counts from the bottom-left, and this turns it to top-left like the GUI
			// lines: on a 480-pixel screen, y 100 with height 50 prints at 330.
			r.y = Screen.height - r.y - r.height;
			o.Append($"texture {t.gameObject.name} {Show(r)}\n");
		}
		foreach (GUIText t in Engine.All<GUIText>(true)) o.Append($"text {t.gameObject.name} \"{t.text}\"\n");
		o.Append("prefs " + string.Join(" ", PlayerPrefs.all.Select(p => p.Key + "=" + p.Value)) + "\n");
		o.Append("ads " + string.Join(", ", AdmobAd.Instance().asked) + "\n");
		mainSceneScript scene = Engine.All<mainSceneScript>(false).FirstOrDefault();
		if (scene != null && scene.currentVhicle)
		{
			var car = scene.currentVhicle.GetComponent<CarControl>();
			var drive = car.GetComponent<Drivetrain>();
			var controller = car.GetComponent<MobileCarController>();
			Vector3 p = car.transform.position;
			Texture2D icon = scene.buttonTransferShift.normal.background;
			o.Append($"car {car.gameObject.name} hp {car.hitPoints} alive {car.isAlife} fire {car.fire.activeSelf} smoke {car.smoke.activeSelf} at {p.x},{p.y},{p.z}\n");
			o.Append($"transfer {drive.transmission} final drive {drive.finalDriveRatio} icon {(icon ? icon.name : "none")}\n");
			o.Append($"isGameStart {controller.isGameStart} isGameOver {controller.isGameOver} timeScale {Time.timeScale}\n");
		}
		return o.ToString();
	}
}
