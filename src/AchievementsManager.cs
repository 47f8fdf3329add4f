/*
 * Static hub for achievement and player-level state. It loads achievement definitions and
 * level-curve coefficients from two XML resources, precomputes 99 XP thresholds, and keeps XP,
 * gold and level in PlayerPrefs. When AddProgress moves an achievement to unlocked, it raises
 * OnUnlock, grants the achievement's XP through AddXP and logs an FB app event. AddXP raises
 * OnLevelUp for each level crossed. LoadAchievements must run first, because achs starts empty and
 * PlayerLevels starts as all zeros.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;
using Facebook.Unity;

public class AchievementsManager
{
	public static PlayerLevelsInfo levelsInfo;

	[XmlElement("Achievements")]
	public static List<Achievement> achs = new List<Achievement>();

	static string achXmlPath = "xml/ach";
	static string levelsXmlPath = "xml/levels";

	/// <summary>
	/// Cumulative XP needed for each 0-based level index; the player sees index + 1.
	/// </summary>
	public static int[] PlayerLevels = new int[99];

	public static Achievement GetAchievementByID(string id)
	{
		return achs.Find(x=>x.id==id);
	}

	public delegate void UnlockHandler(Achievement ach);
    
    public static event UnlockHandler OnUnlock;

    public delegate void LevelUpHandler(int level);

    public static event LevelUpHandler OnLevelUp;

    public static int CurrentXP
    {
        get
        {
            return PlayerPrefs.GetInt("PlayerXP", 0);
        }

        private set
        {
            PlayerPrefs.SetInt("PlayerXP", value);
        }
    }

    public static int CurrentGold
    {
        get
        {
            return PlayerPrefs.GetInt("PlayerGold", 0);
        }
        
        private set
        {
            PlayerPrefs.SetInt("PlayerGold", value);
        }
    }

	public static int CurrentLvl
    {
        get
        {
			return PlayerPrefs.GetInt("PlayerLevel", 0);
        }

        private set
        {
			PlayerPrefs.SetInt("PlayerLevel", value);
        }
    }

    public static int XPToNextLevel
    {
        get
        {
			// At the last index, 98, this returns the current threshold, so at the cap the current
			// and next thresholds are equal.
			return CurrentLvl < PlayerLevels.Length - 1 ? PlayerLevels[CurrentLvl+1] : PlayerLevels[CurrentLvl];
        }
    }

	public static int CurrentXPFloor
	{
		get
		{
			// Level 0 floors at 0 whatever PlayerLevels[0] holds.
			return CurrentLvl > 0 ? PlayerLevels[CurrentLvl] : 0;
		}
	}

    /// <summary>
    /// Adds the XP, then climbs levels while XP meets the next threshold. The loop body runs once,
    /// and i-- repeats it after each level gained. Example with thresholds 100, 300 and 600 for
    /// levels 1 to 3: at level 0, adding 350 reaches level 1, then level 2, and stops because 350
    /// &lt; 600.
    /// </summary>
    public static void AddXP(int count)
    {
        if (CurrentLvl < PlayerLevels.Length)
        {

            CurrentXP += count;
            if (CurrentXP >= XPToNextLevel)
            {

                for (int i = 0; i < 1; i++)
                {
                    if (CurrentLvl < PlayerLevels.Length - 1)
                    {
                        CurrentLvl++;
                        if (OnLevelUp != null)
                        {
                            OnLevelUp.Invoke(CurrentLvl);
                        }

                        if (FB.IsInitialized)
                        {
                            FB.LogAppEvent(
                                "fb_mobile_level_achieved: " + (CurrentLvl + 1) + " lvl.");
                        }

                        // Проверка правильной закрутки уровня в случае, 
                        // если с одного раза получили большой опыт, перепрыгнули сразу на несколько уровней.

                        if (CurrentLvl < PlayerLevels.Length && CurrentXP >= XPToNextLevel)
                        {
                            i--;
                        }
                    }
                    else
                    {
                        // At the last level, XP is pinned to the final threshold instead of
                        // growing.
                        CurrentXP = XPToNextLevel;
                    }
                }

            }
        }
    }

    /// <summary>
    /// Progress counts only while the achievement is locked, so OnUnlock, the XP grant and the
    /// event fire once per unlock. A repeated achievement advanced by NextLevel can fire them again
    /// once it falls below its new target.
    /// </summary>
    public static void AddProgress(string id, int count)
    {
        Achievement ach = GetAchievementByID(id);
        if (ach != null)
        {
            if (!ach.Unlocked)
            {
                ach.AddProgress(count);
                if (ach.Unlocked)
                {
                    if (OnUnlock != null)
                    {
                        OnUnlock.Invoke(ach);
                    }
                    // RewardedXP is read after unlocking, at the level just completed.
                    AddXP(ach.RewardedXP);
                    if (FB.IsInitialized)
                    {
                        FB.LogAppEvent("AchievementObtained: " + ach.name + "[" + ach.id + "]");
                    }
                }
            }
        }
        else
        {
            // An unknown id only logs and changes nothing.
            Debug.Log("Achievement with given id not found.");
        }
    }

    public static void RemoveGold(int count)
    {
        // Short funds leave the balance unchanged, and nothing tells the caller so.
        if (CurrentGold >= count)
        {
            CurrentGold -= count;
            if (FB.IsInitialized)
            {
                FB.LogAppEvent(
                    "fb_mobile_spent_credits" + count + " gold.");
            }
        }
    }

    public static void AddGold(int count)
    {
        CurrentGold += count;
    }

    public static void AddAchievement()
    {
        achs.Add(new Achievement());
    }

    public static void DeleteAchievement(Achievement ach)
    {
        achs.Remove(ach);
    }

    public static void LoadAchievements()
    {

		XmlParse achXmlParse = new XmlParse (achXmlPath);
		// Replaces achs entirely, dropping anything added by AddAchievement before the call.
		achs = achXmlParse.Load<List<Achievement>> ();

		XmlParse levelsXmlParse = new XmlParse (levelsXmlPath);
		levelsInfo = levelsXmlParse.Load<PlayerLevelsInfo> ();

		for (int i = 0; i < PlayerLevels.Length; i++) {
			// Threshold i = levelAMod * (i + levelZMod)^levelPow + levelBMod * i + levelCMod,
			// truncated to int. Example with A=100, Pow=2 and the rest 0: level 1 needs 100 XP and
			// level 2 needs 400.
			PlayerLevels [i] = (int)(levelsInfo.levelAMod * Mathf.Pow (i + levelsInfo.levelZMod, levelsInfo.levelPow)
			+ levelsInfo.levelBMod * i + levelsInfo.levelCMod); 
		}
    }

    /// <summary>
    /// Writes definitions and level coefficients back to the same paths; player progress in
    /// PlayerPrefs is not part of it.
    /// </summary>
    public static void Save()
    {
		XmlParse achXmlParse = new XmlParse (achXmlPath);
		achXmlParse.Save<List<Achievement>> (achs);

		XmlParse levelsXmlParse = new XmlParse (levelsXmlPath);
		levelsXmlParse.Save<PlayerLevelsInfo> (levelsInfo);

    }
}
