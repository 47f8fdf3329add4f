/*
 * Describes one achievement. Its definition fields are serialized to XML, while player state
 * (progress, level and reward flag) lives in PlayerPrefs under keys built from id. For repeated
 * achievements the target, XP and gold depend on currentLevel. MANUAL looks them up in achLevels,
 * and FUNCTION computes them with MathUtils.QuadFunc from each group of A/B/C/Z/Pow coefficients.
 * Non-repeated achievements use maxProgress, rewardedXP and rewardedGold directly. Unlocked
 * compares stored progress with that target, so raising currentLevel raises the target.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

[System.Serializable]
public class Achievement
{

	/// <summary>
	/// id also prefixes the PlayerPrefs keys, so two achievements with the same id share progress,
	/// level and reward state.
	/// </summary>
	public string id = "id";
	public string name = "name";
	public string description = "description";
	public int maxProgress = 1;
	public int rewardedXP;
	public int rewardedGold;
	public bool repeated;

	/// <summary>
	/// Read only when calculatingMethod is MANUAL; entry N holds the values for currentLevel N.
	/// </summary>
	public List<AchievementLevel> achLevels = new List<AchievementLevel> (1);

	//настройка вычисления
	public enum CalculatingMethod
	{
		[XmlEnum ("MANUAL")]
		MANUAL,
		[XmlEnum ("FUNCTION")]
		FUNCTION
	}

	public CalculatingMethod calculatingMethod = CalculatingMethod.MANUAL;

	/// <summary>
	/// Passed to MathUtils.QuadFunc with x = currentLevel + 1 when calculatingMethod is FUNCTION;
	/// the gold and XP groups below play the same role for the rewards.
	/// </summary>
	public int progressAMod = 1;
	public int progressBMod;
	public int progressCMod;
	public int progressPow = 2;
	public int progressZMod;

	public int goldAMod = 1;
	public int goldBMod;
	public int goldCMod;
	public int goldPow = 2;
	public int goldZMod;

	public int xpBMod;
	public int xpAMod = 1;
	public int xpZMod;
	public int xpCMod;
	public int xpPow = 2;

	/// <summary>
	/// The literal token *progress is replaced by MaxProgress, so a repeated achievement shows the
	/// target of its present level.
	/// </summary>
	public string Description {
		get {
			return FormattedDescription (description);
		}
	}

	[XmlIgnore]
	public int CurrentProgress {
		get {
			// Defaults to 0 for an id never stored; being in PlayerPrefs rather than the XML,
			// progress is per device.
			return PlayerPrefs.GetInt ("AchProgress_" + id, 0);
		}

		private set {
			PlayerPrefs.SetInt ("AchProgress_" + id, value);
		}
	}

	[XmlIgnore]
	public bool rewardReceived {
		get {
			// Any nonzero stored value reads as true.
			return PlayerPrefs.GetInt ("AchReward_" + id, 0) == 0 ? false : true;
		}
		set {
			PlayerPrefs.SetInt ("AchReward_" + id, value ? 1 : 0);
		}
	}

	[XmlIgnore]
	public int MaxProgress {
		get {
			// Example: a repeated MANUAL achievement at currentLevel 1 with level targets 5 and 10
			// needs 10.
			return repeated ? nextProgress : maxProgress;
		}
	}

	public int RewardedXP {
		get {

			return repeated ? nextXP : rewardedXP;
		}
	}

	public int RewardedGold {
		get {
			return repeated ? nextGold : rewardedGold;
		}
	}

	public bool Unlocked {
		get {
			return CurrentProgress >= MaxProgress;
		}
	}

	private string FormattedDescription (string text)
	{
		string result = XLocalization.Get (text);
		if (result.Contains ("*progress")) {
			result = result.Replace ("*progress", MaxProgress.ToString ());
		}

		return result;
	}

	public void AddProgress (int count)
	{
		// Not clamped to MaxProgress, so overflow carries into the next level's target.
		CurrentProgress += count;
	}

	[XmlIgnore]
	public int currentLevel {
		get {
			return PlayerPrefs.GetInt ("AchLevel_" + id, 0);
		}

		private set {
			PlayerPrefs.SetInt ("AchLevel_" + id, value);
		}
	}

	//Переход на следующий уровень

	public void NextLevel ()
	{
		// CurrentProgress is left as it is, so the achievement stays unlocked if it already meets
		// the new target.
		currentLevel++;
	}


	[XmlIgnore]
	public int nextProgress {
		get {
			// MANUAL yields 0 once currentLevel runs past achLevels, and a 0 target makes Unlocked
			// true for any non-negative progress.
			return calculatingMethod == CalculatingMethod.MANUAL
				? currentLevel < achLevels.Count ? achLevels [currentLevel].progress : 0
				: MathUtils.QuadFunc (progressAMod, progressBMod, progressCMod, currentLevel + 1, progressZMod, progressPow);
		}
	}

	[XmlIgnore]
	public int nextGold {
		get {
			return calculatingMethod == CalculatingMethod.MANUAL
				? currentLevel < achLevels.Count ? achLevels [currentLevel].gold : 0
				: MathUtils.QuadFunc (goldAMod, goldBMod, goldCMod, currentLevel + 1, goldZMod, goldPow);
		}
	}

	[XmlIgnore]
	public int nextXP {
		get {
			return calculatingMethod == CalculatingMethod.MANUAL
				? currentLevel < achLevels.Count ? achLevels [currentLevel].xp : 0
				: MathUtils.QuadFunc (xpAMod, xpBMod, xpCMod, currentLevel + 1, xpZMod, xpPow);
		}
	}
}
