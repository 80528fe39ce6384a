// The host's commands (see README.md): the engine's part, what the phone, its screen and the car do.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Host
{
	public static void Start()
	{
		// Invariant culture makes float.Parse read "0.5" with a dot and keeps printed vectors in
		// one format on any locale.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// Prefabs come first so Resources.Load finds R01 to R13 and the bullet in the first scene.
		Scenes.Prefabs();
		// Engine.Load calls this builder, so it must be set before the first load.
		UnityEngine.SceneManagement.SceneManager.builder = Scenes.Build;
		Engine.Load("Loading");
	}

	public static void Run(string line)
	{
		var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try
		{
			switch (a.FirstOrDefault())
			{
				case null: break;
				case "scene": Engine.Load(a[1]); break;
				// Seconds become frames at 60 a second, as Time.deltaTime is 1/60: "wait 0.5" runs
				// 30 steps, and zero or less runs none.
				case "wait": for (int i = (int)Math.Round(float.Parse(a[1]) * 60); i > 0; i--) Engine.Step(); break;
				case "tap":
					// The offset from the camera maps to pixels at 100 a unit from the screen's
					// centre, the inverse of ScreenPointToRay: an offset of x 2, y -1 gives 700,
					// 200.
					var p = Find(a[1]).transform.position - Camera.main.transform.position;
					Input.mousePosition = new Vector3(Screen.width / 2f + p.x * 100, Screen.height / 2f + p.y * 100, 0);
					Press(KeyCode.Mouse0);
					break;
				case "key": Press(Enum.Parse<KeyCode>(a[1])); break;
				case "release": Find(a[1]).GetComponent<EasyButton>().Release(); break;
				case "move": Find(a[1]).transform.position = new Vector3(float.Parse(a[2]), float.Parse(a[3]), float.Parse(a[4])); break;
				case "send":
					// "3" goes as an int, "2.5" as a float and "on" as a string.
					if (a.Length > 3) Find(a[1]).SendMessage(a[2], int.TryParse(a[3], out int n) ? n : float.TryParse(a[3], out float f) ? f : (object)a[3]);
					else Find(a[1]).SendMessage(a[2]);
					break;
				case "car": BluetoothLEHardwareInterface.AddCar(a[1]); break;
				case "notify": BluetoothLEHardwareInterface.Notify(Convert.FromHexString(a[1])); break;
				case "language": Application.systemLanguage = Enum.Parse<SystemLanguage>(a[1]); break;
				case "network": Application.internetReachability = Enum.Parse<NetworkReachability>(a[1]); break;
				case "show": Show(); break;
				default: Console.WriteLine("unknown command: " + line); break;
			}
		}
		catch (Exception e) when (e is NullReferenceException || e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
		{
			// A missing or inactive object, a bad number or enum name and a missing argument all
			// land here.
			Console.WriteLine("cannot do: " + line);
		}
	}

	static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException(name);

	static void Press(KeyCode key)
	{
		Input.Press(key);
		// Step clears the pressed keys at its end, so exactly this frame sees the key.
		Engine.Step();
	}

	static void Show()
	{
		foreach (var root in Engine.Roots.ToList()) Show(root.transform, "");
		foreach (var label in GUILayout.labels) Console.WriteLine("GUI label: " + label.Trim());
	}

	static void Show(Transform t, string indent)
	{
		if (!t.gameObject.activeSelf) return;
		var line = indent + t.name + " " + t.position;
		// A |w| this near 1 means no rotation, so only turned objects print one.
		if (Math.Abs(t.localRotation.w) < 0.99999f) line += " rotation " + t.eulerAngles;
		if (t.localScale.ToString() != Vector3.one.ToString()) line += " scale " + t.localScale;
		if (t.GetComponent<TextMesh>() != null) line += " \"" + t.GetComponent<TextMesh>().text + "\"";
		if (t.GetComponent<AudioSource>() != null && t.GetComponent<AudioSource>().isPlaying) line += " sound playing";
		if (t.GetComponent<Animator>() != null && t.GetComponent<Animator>().state != null) line += " animation " + t.GetComponent<Animator>().state;
		if (t.GetComponent<SpriteRenderer>() != null && t.GetComponent<SpriteRenderer>().enabled) line += " marker shown";
		Console.WriteLine(line);
		for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), indent + "  ");
	}
}
