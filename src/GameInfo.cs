/*
 * Holds the player's progress in static fields that outlive scene loads. Awake keeps one instance
 * across scenes and calls LoadAll, which reads every value from PlayerPrefs under keys prefixed
 * with path. SaveAll and the single Save methods write the values back. Lists and dictionaries are
 * stored as MiniJSON strings, and the other values are stored as ints. Play fills
 * sceneTransitionInfo from the arena and team panels and loads the "Battle" scene, which reads
 * that info.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MiniJSON;

public class GameInfo : MonoBehaviour {

	public static GameInfo Instance;

	public static bool tutorial = true;

	public static bool themeChosen = false;

	public Sprite[] wormSprites;

	public Sprite[] weaponSprites;

	public Sprite[] redArmWeapons;

	public Sprite[] greenArmWeapon;

	public int maxWormsCount;

	public static int rating;

	public enum WormTheme
		{
			red,
			green
		};
	[HideInInspector]
	public static WormTheme wormTheme;

	public static int noWeaponID;

	public static List<int> wormLevels;

	public static List<int> wormExp;

	public static Dictionary<int, int> weaponLevels;

	public static Dictionary<int, int> weaponExp;

	public static bool win;
	public static int winStreak;

	public SceneTransitionInfo sceneTransitionInfo;

	public static string path = "ClashOfWorms";

	void Awake()
	{
		// The first instance is kept across scene loads. A later copy destroys its own object, yet
		// the steps after this block still run for it.
		if(Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy( this.gameObject );
		}
		LoadAll();

		// Weapon IDs run from 0 to weaponSprites.Length - 1, so this value is one past the last ID
		// and marks an empty slot. For example, with 4 sprites the IDs are 0 to 3 and noWeaponID
		// is 4.
		noWeaponID = weaponSprites.Length;
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public static void SaveAll()
	{
		SaveWorms();
		SaveWeapon();
		SaveWinAndWinStreak();
		SaveRating();
		SaveTutorial();
		SaveTheme();
	}

	public static void LoadAll()
	{
		LoadWorms();
		LoadWeapon();
		LoadWinAndWinStreak();
		LoadRating();
		LoadTutorial();
		LoadTheme();
	}

	public static void SaveWorms()
	{
		string saveString = Json.Serialize(wormLevels);
		PlayerPrefs.SetString(path + "wormLevels", saveString);
		saveString = Json.Serialize(wormExp);
		PlayerPrefs.SetString(path + "wormExp", saveString);

		PlayerPrefs.Save();
	}
	public static void LoadWorms()
	{
		string saveString = string.Empty;
		// With no saved value, "[]" yields an empty list, so the default entries below are used.
		saveString = PlayerPrefs.GetString(path + "wormLevels", "[]");
		List<object> list = Json.Deserialize(saveString) as List<object>;
		wormLevels = new List<int>();
		foreach(var obj in list)
		{
			// MiniJSON returns numbers as long, so each element is unboxed as long before being
			// narrowed to int.
			wormLevels.Add((int)(long)obj);
		}
		// An empty list gets one worm at level 1, and wormExp below gets a matching 0.
		if(wormLevels.Count < 1)
		{
			wormLevels.Add(1);
		}

		saveString = PlayerPrefs.GetString(path + "wormExp", "[]");
		list = Json.Deserialize(saveString) as List<object>;
		wormExp = new List<int>();
		foreach(var obj in list)
		{
			wormExp.Add((int)(long)obj);
		}
		if(wormExp.Count < 1)
		{
			wormExp.Add(0);
		}
	}

	public static void SaveWeapon()
	{
		string saveString = Json.Serialize(weaponLevels);
		PlayerPrefs.SetString(path + "weaponLevels", saveString);
		saveString = Json.Serialize(weaponExp);
		PlayerPrefs.SetString(path + "weaponExp", saveString);

		PlayerPrefs.Save();
	}
	public static void LoadWeapon()
	{
		string saveString = string.Empty;
		saveString = PlayerPrefs.GetString(path + "weaponLevels", "{}");
		Dictionary<string, object> dict = Json.Deserialize(saveString) as Dictionary<string, object>;
		weaponLevels = new Dictionary<int, int>();
		// JSON object keys come back as strings. A key that does not parse becomes 0, and
		// Dictionary.Add throws if two keys end up equal.
		foreach(var obj in dict)
		{
			int key = 0;
			int.TryParse(obj.Key, out key);
			weaponLevels.Add(key, (int)(long)obj.Value);
		}
		// Empty data falls back to weapon 0 at level 1 with 0 experience.
		if(weaponLevels.Count < 1)
		{
			weaponLevels.Add(0, 1);
		}

		saveString = PlayerPrefs.GetString(path + "weaponExp", "{}");
		dict = Json.Deserialize(saveString) as Dictionary<string, object>;
		weaponExp = new Dictionary<int, int>();
		foreach(var obj in dict)
		{
			int key = 0;
			int.TryParse(obj.Key, out key);
			weaponExp.Add(key, (int)(long)obj.Value);
		}
		if(weaponExp.Count < 1)
		{
			weaponExp.Add(0, 0);
		}
	}

	public static void SaveWinAndWinStreak()
	{
		if(win)
		{
			PlayerPrefs.SetInt(path + "win", 1);
		}
		else
		{
			PlayerPrefs.SetInt(path + "win", 0);
		}
		PlayerPrefs.SetInt(path + "winStreak", winStreak);
	}
	public static void LoadWinAndWinStreak()
	{
		win = PlayerPrefs.GetInt(path + "win", 0) == 1 ? true : false;
		winStreak = PlayerPrefs.GetInt(path + "winStreak", 0);
	}

	public void Play()
	{
		sceneTransitionInfo = new SceneTransitionInfo();
		sceneTransitionInfo.arenaID = ArenaPanel.Instance.currentArenaID;
		var botLevel = wormLevels.Count;
		sceneTransitionInfo.battleWorms = new List<SceneTransitionInfo.BattleWorm>();
		{
			// Each chosen weapon except the noWeaponID marker becomes one battle worm. For
			// example, the choices {2, 4, 1} with noWeaponID 4 give worms armed with 2 and 1.
			foreach(var weaponID in TeamPanel.Instance.chosenWeapons)
			{
				if(weaponID == noWeaponID)
				{
					continue;
				}
				sceneTransitionInfo.battleWorms.Add(new SceneTransitionInfo.BattleWorm(weaponID));
			}
			// If every slot is empty, one worm with weapon 0 is fielded, so a battle always has at
			// least one worm.
			if(sceneTransitionInfo.battleWorms.Count == 0)
			{
				sceneTransitionInfo.battleWorms.Add(new SceneTransitionInfo.BattleWorm(0));
			}
		}
		LevelLoader.Instance.LoadLevel("Battle");
	}

	public static void AddRating(int amount)
	{
		rating += amount;
	}
	public static void RemoveRating(int amount)
	{
		rating -= amount;
		// Clamps at zero, so the rating never goes negative through this method.
		if(rating < 0)
		{
			rating = 0;
		}
	}

	public static void SaveRating()
	{
		PlayerPrefs.SetInt(path + "rating", rating);
	}
	public static void LoadRating()
	{
		rating = PlayerPrefs.GetInt(path + "rating", 0);
	}

	public static void SaveTutorial()
	{
		PlayerPrefs.SetInt(path + "tutorial", tutorial ? 1 : 0);
	}
	public static void LoadTutorial()
	{
		// The default of 1 turns the tutorial on when nothing has been saved yet.
		tutorial = PlayerPrefs.GetInt(path + "tutorial", 1) == 1 ? true : false;
	}

	public static void SaveTheme()
	{
		PlayerPrefs.SetInt(path + "themeChosen", themeChosen ? 1 : 0);
		PlayerPrefs.SetInt(path + "theme", (int)wormTheme);
	}
	public static void LoadTheme()
	{
		// The stored int is cast straight back to the enum, where 0 is red and 1 is green.
		wormTheme = (WormTheme)PlayerPrefs.GetInt(path + "theme", 0);
		themeChosen = PlayerPrefs.GetInt(path + "themeChosen", 0) == 1 ? true : false;
	}

	/// <summary>
	/// Hands data from the menu to the battle scene: which arena to activate, and one entry per
	/// fielded worm carrying its weapon ID.
	/// </summary>
	public class SceneTransitionInfo
	{
		public int arenaID;
		public class BattleWorm
		{
			public int weaponID;
			public BattleWorm(int _weaponID)
			{
				weaponID = _weaponID;
			}
		}
		public List<BattleWorm> battleWorms;
	}
}
