using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the host's scenes on a fresh engine and PlayerPrefs folder, with the host's commands.
/// </summary>
static class Play
{
	/// <summary>
	/// Empties the engine, points PlayerPrefs at a new folder and registers the host's scenes;
	/// saved progress may be set before a scene loads.
	/// </summary>
	public static void Fresh(int seed = 1)
	{
		Engine.Reset();
		Debug.echo = false;
		Application.platform = RuntimePlatform.LinuxPlayer;
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "worms-tests", Guid.NewGuid().ToString());
		UnityEngine.Random.InitState(seed);
		// Each menu's AchievementsUI subscribes again; earlier tests' handlers are dropped.
		foreach (string e in new[] { "OnUnlock", "OnLevelUp" })
			typeof(AchievementsManager).GetField(e, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		Scenes.Register();
	}

	public static void Menu(int seed = 1)
	{
		Fresh(seed);
		Load("Menu");
	}

	public static void Load(string scene)
	{
		Engine.LoadScene(scene);
		Engine.Frame();
	}

	/// <summary>
	/// From the menu into a battle past its preparing time, the tutorial done unless asked for.
	/// </summary>
	public static void Battle(bool tutorial = false, int seed = 1)
	{
		Fresh(seed);
		GameInfo.path = "ClashOfWorms";
		PlayerPrefs.SetInt(GameInfo.path + "themeChosen", 1);
		PlayerPrefs.SetInt(GameInfo.path + "tutorial", tutorial ? 1 : 0);
		Load("Menu");
		Do("press BattleButton", "wait 8");
	}

	public static void Do(params string[] commands)
	{
		foreach (string command in commands)
			Commands.Run(command);
	}

	public static GameObject Find(string name)
	{
		return Engine.Objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
	}

	public static T Get<T>(string name)
	{
		return Find(name).GetComponent<T>();
	}

	public static string Text(string name)
	{
		return Get<UnityEngine.UI.Text>(name).text;
	}

	public static bool Logged(string part)
	{
		return Debug.logs.Any(line => line.Contains(part));
	}
}
