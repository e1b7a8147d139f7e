// The game's scenes and the prefabs under Resources, built in code with blank placeholder art;
// each object is named after the inspector field it fills.
using System;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	/// <summary>Adds a level's objects to the loaded scene; none for a level this project has no scene for.</summary>
	public static void Build(string level)
	{
		switch (level)
		{
			case "mainMenu":
				GameObject menu = Child(null, "mainMenu");
				Placeholders(menu.AddComponent<mainMenuScript>()).loadingEffect = Child(null, "loadingEffect");
				menu.AddComponent<interstitialAdScript>();
				break;
			case "modesMenu":
				Placeholders(Child(null, "modesMenu").AddComponent<modesMenuScript>());
				break;
			case "championship":
				Placeholders(Child(null, "championship").AddComponent<champMainScript>());
				break;
			case "landscape":
				mainSceneScript main = Placeholders(Child(null, "mainSceneScriptPrefab").AddComponent<mainSceneScript>());
				main.camera = Child(null, "camera");
				main.camera.AddComponent<Camera>();
				main.camera.AddComponent<CarCameras>();
				main.mainLight = Child(null, "mainLight").AddComponent<Light>();
				main.compas = Child(null, "compas");
				main.skidmarks = new GameObject("skidmarks").AddComponent<Skidmarks>();
				Child(null, "respFreeride", -50, 0, 0);
				main.playerResps = new[] { null, Child(null, "resp1", 100, 1, 0), Child(null, "resp2", 200, 1, 0) };
				break;
		}
	}

	/// <summary>The prefab stored at a Resources path, or null where the game has none.</summary>
	public static UnityEngine.Object Prefab(string path)
	{
		for (int n = 0; n < 20; n++)
			if (path == "Tracks/" + n) return Track(n);
		for (int k = 1; k <= 4; k++)
			if (path == "Cars/carJeep" + k + "Prefab") return Car(k);
		return null;
	}

	static GameObject Track(int n)
	{
		var track = new GameObject("track" + n);
		Trigger(track, "start", "Start", 0).AddComponent<startScript>().timeToWin = 30 + n;
		Child(track, "resp0", 10, 1, 0);
		GameObject finish = Trigger(track, "finish", "Finish", 300);
		GameObject second = Trigger(track, "checkpoint2", "checkpoint", 200);
		second.SetActive(false);
		checkPointScript point = second.AddComponent<checkPointScript>();
		point.checkpointNumber = 2;
		point.checkPoints = new[] { finish };
		point = Trigger(track, "checkpoint1", "checkpoint", 100).AddComponent<checkPointScript>();
		point.checkpointNumber = 1;
		point.checkPoints = new[] { second };
		Trigger(track, "loseTrigger", "loseTrigger", 150);
		for (int k = 2; k <= 4; k++) Trigger(track, "jeep" + k, "jeep" + k + "open", 50 * k);
		return track;
	}

	static GameObject Car(int k)
	{
		var car = new GameObject("carJeep" + k + "Prefab");
		var control = car.AddComponent<CarControl>();
		control.carIndex = k - 1;
		control.sparks = Child(car, "sparks");
		control.fire = Child(car, "fire");
		control.smoke = Child(car, "smoke");
		control.headLights = Child(car, "headLights");
		foreach (GameObject part in car.children) part.SetActive(false);
		control.exhaustSmoke = new[] { Child(car, "exhaust1").AddComponent<ParticleEmitter>(), Child(car, "exhaust2").AddComponent<ParticleEmitter>() };
		car.AddComponent<CarDynamics>();
		car.AddComponent<Drivetrain>();
		car.AddComponent<MobileCarController>();
		car.AddComponent<Rigidbody>();
		return car;
	}

	static GameObject Trigger(GameObject parent, string name, string tag, float x)
	{
		GameObject trigger = Child(parent, name, x, 0, 0);
		trigger.tag = tag;
		trigger.AddComponent<Collider>();
		return trigger;
	}

	/// <summary>A new object under the parent, or a root of the loaded scene when the parent is null.</summary>
	static GameObject Child(GameObject parent, string name, float x = 0, float y = 0, float z = 0)
	{
		var go = new GameObject(name);
		go.transform.position = new Vector3(x, y, z);
		(parent == null ? Engine.roots : parent.children).Add(go);
		return go;
	}

	/// <summary>Fills a script's empty GUI and art fields with blank placeholders named after them;
	/// GUITextures and GUITexts sit at the middle of the viewport.</summary>
	static T Placeholders<T>(T script) where T : MonoBehaviour
	{
		foreach (FieldInfo f in typeof(T).GetFields())
		{
			Type type = f.FieldType;
			if (f.GetValue(script) != null) continue;
			if (type == typeof(GUIStyle))
				f.SetValue(script, new GUIStyle { name = f.Name });
			else if (type == typeof(GUITexture) || type == typeof(GUIText))
				f.SetValue(script, Child(null, f.Name, 0.5f, 0.5f).AddComponent(type));
			else if (type == typeof(Material) || type == typeof(Texture2D))
			{
				var art = (UnityEngine.Object)Activator.CreateInstance(type);
				art.name = f.Name;
				f.SetValue(script, art);
			}
		}
		return script;
	}
}
