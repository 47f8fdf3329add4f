// Stand-in for the Unity engine's platform services: Time, Debug, Screen, Input, GUI, Application, PlayerPrefs,
// Resources and scene loading. Input is what the host feeds in; GUI draws nothing and only answers clicks;
// PlayerPrefs are kept in a JSON file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
	public static class Time
	{
		static float scale = 1;
		internal static double now;

		public static float deltaTime { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale { get { return scale; } set { scale = Math.Max(0, value); } }

		internal static void Advance(float seconds)
		{
			frameCount++;
			deltaTime = seconds * scale;
			now += deltaTime;
		}
	}

	public static class Debug
	{
		/// <summary>
		/// Every logged line, also printed to the console unless echo is off.
		/// </summary>
		public static readonly List<string> logs = new List<string>();
		public static bool echo = true;

		public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Write("Warning: " + message); }
		public static void LogError(object message) { Write("Error: " + message); }

		public static void LogException(Exception e)
		{
			Write("Exception: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
		}

		static void Write(string line)
		{
			logs.Add(line);
			if (echo)
				Console.WriteLine(line);
		}
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;

		public static void SetResolution(int w, int h, bool fullscreen)
		{
			width = w;
			height = h;
		}
	}

	public enum KeyCode
	{
		None,
		Escape
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>
	/// Mouse, fingers, wheel and keys as the host sets them before a frame; "down" and "up" compare with the last frame.
	/// </summary>
	public static class Input
	{
		static Vector3 mouse;
		static readonly bool[] held = new bool[3], wasHeld = new bool[3];
		static Vector2[] fingers = new Vector2[0], lastFingers = new Vector2[0];
		static float scroll;
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>(), keysHeld = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get { return mouse; } }
		public static Vector2 mouseScrollDelta { get { return new Vector2(0, scroll); } }
		public static int touchCount { get { return fingers.Length; } }
		public static bool anyKey { get { return keysHeld.Count > 0 || held.Any(h => h); } }
		public static bool GetMouseButton(int button) { return held[button]; }
		public static bool GetMouseButtonDown(int button) { return held[button] && !wasHeld[button]; }
		public static bool GetMouseButtonUp(int button) { return !held[button] && wasHeld[button]; }
		public static Touch GetTouch(int index)
		{
			TouchPhase phase = index >= lastFingers.Length ? TouchPhase.Began : lastFingers[index] == fingers[index] ? TouchPhase.Stationary : TouchPhase.Moved;
			return new Touch { fingerId = index, position = fingers[index], phase = phase };
		}
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }

		public static void SetMouse(Vector2 position, bool isHeld)
		{
			mouse = position;
			held[0] = isHeld;
		}

		/// <summary>
		/// Mouse button i follows finger i; the mouse is at the first finger.
		/// </summary>
		public static void SetTouches(params Vector2[] positions)
		{
			fingers = positions;
			for (int i = 0; i < 2; i++)
				held[i] = i < positions.Length;
			if (positions.Length > 0)
				mouse = positions[0];
		}

		public static void SetScroll(float y) { scroll = y; }

		/// <summary>
		/// The key is down this frame and up the next.
		/// </summary>
		public static void PressKey(KeyCode key)
		{
			keysDown.Add(key);
			keysHeld.Add(key);
		}

		internal static void EndFrame()
		{
			Array.Copy(held, wasHeld, held.Length);
			lastFingers = fingers;
			scroll = 0;
			keysUp.Clear();
			keysUp.UnionWith(keysDown);
			keysHeld.ExceptWith(keysDown);
			keysDown.Clear();
		}

		internal static void Clear()
		{
			SetTouches();
			EndFrame();
			Array.Clear(held, 0, held.Length);
			Array.Clear(wasHeld, 0, wasHeld.Length);
			keysUp.Clear();
		}
	}

	/// <summary>
	/// Immediate-mode GUI that draws nothing: labels and buttons are listed in drawn, and a button answers true on
	/// the frame the mouse goes down inside it (GUI y runs down from the top of the screen).
	/// </summary>
	public static class GUI
	{
		public static readonly List<string> drawn = new List<string>();
		static readonly Stack<Vector2> origins = new Stack<Vector2>();

		internal static void BeginFrame()
		{
			drawn.Clear();
			origins.Clear();
			origins.Push(Vector2.zero);
		}

		public static void Label(Rect position, string text) { drawn.Add(text); }

		public static bool Button(Rect position, string text)
		{
			drawn.Add("[" + text + "]");
			Vector2 o = origins.Peek();
			var mouse = new Vector2(Input.mousePosition.x - o.x, Screen.height - Input.mousePosition.y - o.y);
			return Input.GetMouseButtonDown(0) && position.Contains(mouse);
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
		{
			origins.Push(origins.Peek() + position.position - scrollPosition);
			return scrollPosition;
		}

		public static void EndScrollView(bool handleScrollWheel) { origins.Pop(); }
	}

	public enum RuntimePlatform
	{
		LinuxPlayer,
		Android
	}

	public static class Application
	{
		static string persistent = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "worms");

		/// <summary>
		/// The folder that holds the shipped Resources/.
		/// </summary>
		public static string dataPath { get; set; } = AppContext.BaseDirectory.TrimEnd('/', '\\');
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

		public static string persistentDataPath
		{
			get { return persistent; }
			set
			{
				persistent = value;
				PlayerPrefs.Reload();
			}
		}

		public static void Quit()
		{
			PlayerPrefs.Save();
			Debug.Log("Application.Quit");
			Engine.quit = true;
		}
	}

	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static Store store;

		static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Store Data
		{
			get
			{
				if (store == null)
					store = System.IO.File.Exists(File) ? JsonSerializer.Deserialize<Store>(System.IO.File.ReadAllText(File)) : new Store();
				return store;
			}
		}

		internal static void Reload() { store = null; }

		static T Get<T>(Dictionary<string, T> values, string key, T defaultValue)
		{
			T value;
			return values.TryGetValue(key, out value) ? value : defaultValue;
		}

		static void Set<T>(Dictionary<string, T> values, string key, T value)
		{
			values[key] = value;
			Save();
		}

		public static int GetInt(string key, int defaultValue = 0) { return Get(Data.ints, key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0) { return Get(Data.floats, key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(Data.strings, key, defaultValue); }
		public static void SetInt(string key, int value) { Set(Data.ints, key, value); }
		public static void SetFloat(string key, float value) { Set(Data.floats, key, value); }
		public static void SetString(string key, string value) { Set(Data.strings, key, value); }

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			System.IO.File.WriteAllText(File, JsonSerializer.Serialize(Data));
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }

		public string text { get; private set; }
	}

	/// <summary>
	/// Loads what the host registered under a name, a ScriptableObject from Resources/NAME.json, or a TextAsset
	/// from any file Resources/NAME.*; a sprite that isn't there is a blank placeholder.
	/// </summary>
	public static class Resources
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } };

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path) { return Load(path, typeof(Object)); }

		static Object Load(string path, Type type)
		{
			Object asset;
			if (Engine.resources.TryGetValue(path, out asset))
				return asset is GameObject && typeof(Component).IsAssignableFrom(type) ? ((GameObject)asset).GetComponent(type) : asset;
			if (type == typeof(Sprite))
				return Sprite.Create(new Texture2D(100, 100), new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));
			string folder = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path));
			string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			if (file == null)
				return null;
			string text = System.IO.File.ReadAllText(file);
			Type settings = type == typeof(Object) ? typeof(Resources).Assembly.GetTypes().FirstOrDefault(t => t.Name == Path.GetFileName(path) && t.IsSubclassOf(typeof(ScriptableObject))) : type;
			if (settings != null && settings.IsSubclassOf(typeof(ScriptableObject)))
				asset = (Object)JsonSerializer.Deserialize(text, settings, options);
			else
				asset = new TextAsset(text);
			asset.name = Path.GetFileName(path);
			return asset;
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string scene;

		public bool isDone { get; private set; }
		public float progress { get; private set; }
		public bool allowSceneActivation { get; set; } = true;

		/// <summary>
		/// The scene is ready (0.9) at the end of the first frame and loads at the end of a later one once
		/// activation is allowed.
		/// </summary>
		internal void Advance()
		{
			if (progress < 0.9f)
				progress = 0.9f;
			else if (allowSceneActivation)
			{
				Engine.loading = null;
				Engine.LoadScene(scene);
				progress = 1;
				isDone = true;
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>
	/// A scene as its objects see it: not loaded while it is being unloaded.
	/// </summary>
	public struct Scene
	{
		public bool isLoaded;
	}

	public static class SceneManager
	{
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			Engine.loading = new AsyncOperation { scene = sceneName };
			return Engine.loading;
		}
	}
}
