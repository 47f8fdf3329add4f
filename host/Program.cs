using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The player's commands, one a line. Each acts, then runs at least one frame; between commands
/// nothing runs.
/// </summary>
public static class Commands
{
	public const string Help = "Commands: press NAME[#K] | type NAME TEXT | down X Y | move X Y | up X Y | pinch D | scroll D | key KEY | wait SECONDS | show | quit";

	static bool held;

	/// <summary>Runs one command line; false for quit.</summary>
	public static bool Run(string line)
	{
		string[] a = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0)
			return true;
		try
		{
			switch (a[0])
			{
			case "quit":
				return false;
			case "press":
				Press(a[1]);
				break;
			case "type":
				GameObject go = Find(a[1]);
				InputField field = go ? go.GetComponent<InputField>() : null;
				if (!field)
				{
					Console.WriteLine("No active input field " + a[1]);
					break;
				}
				field.text = a.Length > 2 ? a[2] : "";
				Safe(() => field.onEndEdit.Invoke(field.text));
				break;
			case "down":
			case "move":
			case "up":
				if (a[0] != "move")
					held = a[0] == "down";
				Input.SetMouse(new Vector2(F(a[1]), F(a[2])), held);
				break;
			case "pinch":
				Pinch(F(a[1]));
				break;
			case "scroll":
				Input.SetScroll(F(a[1]));
				Engine.Frame();
				Input.SetScroll(0);
				break;
			case "key":
				// Down this frame, up the next.
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true));
				Engine.Frame();
				break;
			case "wait":
				Engine.Wait(F(a[1]));
				return true;
			case "show":
				Show();
				return true;
			default:
				Console.WriteLine(Help);
				return true;
			}
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
		{
			Console.WriteLine(Help);
			return true;
		}
		Engine.Frame();
		return true;
	}

	static float F(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	/// <summary>Game code called from here logs its exceptions, as it would inside the loop.</summary>
	static void Safe(Action action)
	{
		try
		{
			action();
		}
		catch (Exception e)
		{
			Debug.LogError(e.ToString());
		}
	}

	/// <summary>
	/// The K-th (from 0) active object named NAME in creation order; a copy's "(Clone)" is ignored.
	/// </summary>
	static GameObject Find(string name)
	{
		int k = 0, hash = name.LastIndexOf('#');
		if (hash > 0 && int.TryParse(name.Substring(hash + 1), out k))
			name = name.Substring(0, hash);
		foreach (GameObject go in Engine.Objects)
		{
			if (go.activeInHierarchy && go.name.Replace("(Clone)", "") == name && k-- == 0)
				return go;
		}
		return null;
	}

	/// <summary>A tap on the object: its Button's onClick and every IPointerClickHandler on it.</summary>
	static void Press(string name)
	{
		GameObject go = Find(name);
		if (!go)
		{
			Console.WriteLine("No active object " + name);
			return;
		}
		Button button = go.GetComponent<Button>();
		if (button)
			Safe(button.onClick.Invoke);
		foreach (MonoBehaviour c in go.GetComponentsInChildren<MonoBehaviour>())
		{
			if (c.gameObject == go && c is IPointerClickHandler handler)
				Safe(() => handler.OnPointerClick(new PointerEventData(null)));
		}
	}

	/// <summary>Two fingers around the screen centre spread apart by d pixels over five frames.</summary>
	static void Pinch(float d)
	{
		Vector2 centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
		float start = Math.Max(100, 100 - d);
		for (int i = 0; i <= 5; i++)
		{
			Vector2 half = new Vector2((start + d * i / 5) / 2, 0);
			Input.SetTouches(centre - half, centre + half);
			Engine.Frame();
		}
		Input.SetTouches();
		held = false;
	}

	static string P(Vector3 v)
	{
		return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##})", v.x, v.y);
	}

	/// <summary>
	/// What a player sees: the battle's turn, active texts, sliders, images with a sprite or a partial
	/// fill, worms and bullets, what can be pressed, and the sounds played since the last show.
	/// </summary>
	static void Show()
	{
		if (GameManager.Instance && GameManager.wormTurn)
			Console.WriteLine("Turn {0}: {1} ({2}), {3}, wind {4:0.##}{5}", GameManager.Instance.turnNumber, GameManager.wormTurn.name, GameManager.turnOwner, GameManager.Instance.gameStage, GameManager.Instance.windArea.forceMagnitude, GameManager.ready ? "" : ", waiting");
		var buttons = new List<string>();
		foreach (GameObject go in Engine.Objects)
		{
			if (!go.activeInHierarchy)
				continue;
			if (go.GetComponent<Button>() || go.GetComponent<IPointerClickHandler>() != null)
				buttons.Add(go.name);
			Text text = go.GetComponent<Text>();
			if (text)
				Console.WriteLine("{0}: \"{1}\"", go.name, text.text);
			Slider slider = go.GetComponent<Slider>();
			if (slider)
				Console.WriteLine("{0}: {1:0.##}/{2:0.##}", go.name, slider.value, slider.maxValue);
			MSlider mSlider = go.GetComponent<MSlider>();
			if (mSlider)
				Console.WriteLine("{0}: {1:0.##}", go.name, mSlider.value);
			Image image = go.GetComponent<Image>();
			if (image && (image.sprite || image.fillAmount < 1))
				Console.WriteLine("{0}: image {1} fill {2:0.##}", go.name, image.sprite ? image.sprite.name : "-", image.fillAmount);
			PanelManager panels = go.GetComponent<PanelManager>();
			if (panels)
				Console.WriteLine("Panel in front: " + panels.menuState);
			Worm worm = go.GetComponent<Worm>();
			if (worm)
				Console.WriteLine("{0}: {1} worm, {2}, HP {3:0.#}/{4:0.#} at {5}, on screen {6}", go.name, worm.owner, worm.weapon ? worm.weapon.name : "-", worm.currentHP, worm.maxHP, P(go.transform.position), P(Camera.main.WorldToScreenPoint(go.transform.position)));
			if (go.GetComponent<Bullet>())
				Console.WriteLine("{0}: bullet at {1}", go.name, P(go.transform.position));
		}
		Console.WriteLine("Buttons: " + string.Join(", ", buttons));
		if (AudioSource.played.Count > 0)
			Console.WriteLine("Sounds: " + string.Join(", ", AudioSource.played));
		AudioSource.played.Clear();
	}
}

/// <summary>
/// The start: builds the scenes, loads the menu and reads commands from standard input until quit,
/// its end, or the game quits. Options: --prefs DIR (PlayerPrefs folder), --seed N, --android.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		string prefs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".worms-prefs");
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--prefs" && i + 1 < args.Length)
				prefs = args[++i];
			else if (args[i] == "--seed" && i + 1 < args.Length)
				UnityEngine.Random.InitState(int.Parse(args[++i]));
			else if (args[i] == "--android")
				Application.platform = RuntimePlatform.Android;
			else
			{
				Console.WriteLine("Options: --prefs DIR (PlayerPrefs folder), --seed N (same random choices each run), --android");
				return;
			}
		}
		Directory.CreateDirectory(prefs);
		Application.persistentDataPath = prefs;
		Scenes.Register();
		Engine.LoadScene("Menu");
		Engine.Frame();
		Console.WriteLine(Commands.Help);
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			if (!Commands.Run(line))
				break;
		}
		PlayerPrefs.Save();
	}
}
