/*
 * Settings asset loaded from Resources by name, with a new in-memory instance as fallback when
 * none exists. Alongside serialized store links and flags, it keeps player name, rating and
 * volumes in PlayerPrefs. The Pause flag is tied to Time.timeScale.
 */
using UnityEngine;

public class AppInfo : ScriptableObject
{

	private const string AppInfoSettingPath = "Resources";
	private const string AppInfoSettingsAssetName = "AppInfo";
	private const string AppInfoSettingsAssetExtension = ".asset";

	public enum LANGUAGE
	{
		None,
		English,
		Russian,
		Spanish,
		Chinese,
		German,
		French,
		Portuguese,
		Italian,
		Japanese
	}

	public LANGUAGE DefaultLanguage;

	public string FacebookPublicUrl = "https://www.facebook.com/cytano";

	public string AndroidAppUrl = string.Empty;
	public string AndroidAccountUrl = string.Empty;

	public string IOSAppUrl = string.Empty;
	public string IOSAccountUrl = string.Empty;

	public string MacOSAccountUrl = string.Empty;
	public string MacOSAppUrl = string.Empty;

	public bool proVersion;

	/// <summary>
	/// AccountUrl and AppUrl both return the Android fields on every platform.
	/// </summary>
	public string AccountUrl {
		get {
			return AndroidAccountUrl;
		}
	}

	public string AppUrl {
		get {
			
			return AndroidAppUrl;
		}
	}

	public string PlayerName {
		get {
			// Defaults to "New Player" until a name is saved.
			return PlayerPrefs.GetString ("AppPlayerName", "New Player");
		}
		set {
			PlayerPrefs.SetString ("AppPlayerName", value);
		}
	}

	public int Rating {
		get {
			return PlayerPrefs.GetInt ("AppRating", 0);
		}
		set {
			PlayerPrefs.SetInt ("AppRating", value);
		}
	}

	public float MusicVolume {
		get {
			// Both volumes default to 1 when never saved.
			return PlayerPrefs.GetFloat ("AppMusicVolume", 1f);
		}
		set {
			PlayerPrefs.SetFloat ("AppMusicVolume", value);
		}
	}

	public float SoundVolume {
		get {
			return PlayerPrefs.GetFloat ("AppSoundVolume", 1f);
		}
		set {
			PlayerPrefs.SetFloat ("AppSoundVolume", value);
		}
	}

	private bool pause;

	public bool Pause {
		get {
			return pause;
		}
		set {
			// Writes Time.timeScale directly, so true stops everything driven by scaled time,
			// including coroutines waiting on WaitForSeconds.
			Time.timeScale = value ? 0 : 1;
			pause = value;
		}
	}

	/// <summary>
	/// Lazy: the first access loads the asset named AppInfo from a Resources folder. The fallback
	/// created when it is missing is not saved, so it holds defaults for the session.
	/// </summary>
	public static AppInfo Instance {
		get {
			if (instance == null) {
				instance = Resources.Load<AppInfo> (AppInfoSettingsAssetName);

				if (instance == null) {
					instance = CreateInstance<AppInfo> ();
				}
			}
			return instance;
		}
	}

	private static AppInfo instance;

	public string[] sharingKeywords;

	public string[] notifications;
}
