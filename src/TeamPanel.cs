/*
 * Drives the team screen. It shows one button per worm in GameInfo.wormLevels, with an experience
 * slider and upgrade markers, and lets each slot cycle through selectable weapons. availableWeapon
 * is indexed by weapon id. A null entry marks a weapon with no GameInfo.weaponLevels key, and
 * available false marks one held by another slot. An extra entry carrying GameInfo.noWeaponID is
 * appended last and is never marked unavailable, so any number of slots can be empty. Chosen
 * weapons are saved as JSON in PlayerPrefs and padded to one entry per worm. Upgrades spend gold
 * through AchievementsManager and subtract the level's experience cost.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using MiniJSON;

public class TeamPanel : MonoBehaviour
{

	public class WeaponAvailability
	{
		/// <summary>
		/// For real weapons this equals the entry's index in availableWeapon.
		/// </summary>
		public int weaponID;
		public bool available;

		public WeaponAvailability (int _weaponID, bool _available)
		{
			weaponID = _weaponID;
			available = _available;
		}

	}

	public static TeamPanel Instance;
	public GameObject[] wormButtons;
	public Slider[] expSliders;
	public Sprite[] weaponSprites;
	public Image[] weaponImages;
	public GameObject[] readyToUpgradeImages;
	public GameObject[] upgradeImages;
	public Text[] upgradeWormTexts;
	[HideInInspector]
	public List<int> chosenWeapons;
	private List<WeaponAvailability> availableWeapon;

	public int[] wormExpTable;
	public int[] wormUpgradeCostTable;
	public int maxWormLevel;

	// Use this for initialization
	void Awake()
	{
		Instance = this;
	}

	void Start ()
	{
		InitiallizeWorms ();
		// Assigned after InitiallizeWorms, so the UpdateExp run there uses the inspector value.
		// From here on maxWormLevel equals the number of experience thresholds.
		maxWormLevel = wormExpTable.Length;

		HideAllUpgradeImages ();
		LoadChosenWeapons ();
		InitiallizeAvailableWeapon ();
		UpdateWeaponImages ();
	}

	// Update is called once per frame
	void Update ()
	{

	}

	public void UpdateWeaponImages ()
	{
		// Updates only the first chosenWeapons.Count images, so weaponImages needs at least that
		// many entries.
		for (int i = chosenWeapons.Count, j = 0; j < i; j++) {
		        weaponImages [j].sprite = weaponSprites [chosenWeapons [j]];
		}
	}

	public void InitiallizeAvailableWeapon ()
	{
		availableWeapon = new List<WeaponAvailability> ();

		// Weapon ids run from 0 to weaponSprites.Length - 1, and those present as keys in
		// weaponLevels are selectable.
		for (int i = GameInfo.Instance.weaponSprites.Length, j = 0; j < i; j++) {
			if (GameInfo.weaponLevels.Keys.Contains (j)) {
				availableWeapon.Add (new WeaponAvailability (j, true));
			} else {
				availableWeapon.Add (null);
			}
		}
		availableWeapon.Add (new WeaponAvailability (GameInfo.noWeaponID, true));

		// Marks weapons already picked by a slot so no other slot can pick them.
		foreach (var weapon in chosenWeapons) {
			if (weapon != GameInfo.noWeaponID) {
				availableWeapon [weapon].available = false;
			}
		}
	}

	public void NextWeapon (int buttonID)
	{
		// Releases the current weapon first, so the search can land on it again if nothing else is
		// free.
		availableWeapon [chosenWeapons [buttonID]].available = true;

		for (int i = availableWeapon.Count, j = 0; j < i; j++) {
			// Steps forward with wraparound; adding i before % keeps the index non-negative.
			// Example with 5 entries and current 3: tries 4, 0, 1, 2, then 3.
			int currentWeapon = (chosenWeapons [buttonID] + j + 1 + i) % i;
			if (availableWeapon [currentWeapon] != null && availableWeapon [currentWeapon].available) {
				chosenWeapons [buttonID] = currentWeapon;
				if (currentWeapon != GameInfo.noWeaponID) {
					availableWeapon [chosenWeapons [buttonID]].available = false;
				}
				break;
			}
		}

		UpdateWeaponImages ();
		SaveChosenWeapons ();
	}

	public void PreviousWeapon (int buttonID)
	{
		availableWeapon [chosenWeapons [buttonID]].available = true;

		for (int i = availableWeapon.Count, j = 0; j < i; j++) {
			// Steps backward. Example with 5 entries and current 1: tries 0, 4, 3, 2, then 1. The
			// + i keeps 1 - 1 - j from going negative.
			int currentWeapon = (chosenWeapons [buttonID] - j - 1 + i) % i;
			if (availableWeapon [currentWeapon] != null && availableWeapon [currentWeapon].available) {
				chosenWeapons [buttonID] = currentWeapon;
				if (currentWeapon != GameInfo.noWeaponID) {
					availableWeapon [chosenWeapons [buttonID]].available = false;
				}
				break;
			}
		}

		UpdateWeaponImages ();
		SaveChosenWeapons ();
	}

	public void SaveChosenWeapons ()
	{
		string output = Json.Serialize (chosenWeapons);
		// Stored under a key prefixed with GameInfo.path and flushed at once with
		// PlayerPrefs.Save.
		PlayerPrefs.SetString (GameInfo.path + "chosenWeapons", output);
		PlayerPrefs.Save ();
	}

	public void LoadChosenWeapons ()
	{
		string input = string.Empty;
		input = PlayerPrefs.GetString (GameInfo.path + "chosenWeapons", "[]");
		// MiniJSON returns whole numbers as long, hence the double cast below; the default "[]"
		// gives an empty list.
		List<System.Object> output = Json.Deserialize (input) as List<System.Object>;
		chosenWeapons = new List<int> ();
		foreach (var weapon in output) {
			chosenWeapons.Add ((int)(long)weapon);
		}
		int wormsCount = GameInfo.wormLevels.Count;
		// Pads with noWeaponID to one entry per worm and keeps a longer saved list as it is.
		// Example: 1 saved weapon and 3 worms adds 2 empty slots.
		for (int i = chosenWeapons.Count, j = 0; j < wormsCount - i; j++) {
			chosenWeapons.Add (GameInfo.noWeaponID);
		}
	}

	// Обновление панели
	public void UpdateWorms ()
	{
		HideAllWorms ();
		// Shows the first wormLevels.Count buttons, so wormButtons must have at least that many.
		for (int i = GameInfo.wormLevels.Count, j = 0; j < i; j++) {
			wormButtons [j].SetActive (true);
		}
		UpdateExp ();
	}

	// Скрытие всех червей с панели
	private void HideAllWorms ()
	{
		for (int i = wormButtons.Length, j = 0; j < i; j++) {
			wormButtons [j].SetActive (false);
		}
	}

	public void UpdateExp ()
	{
		for (int i = GameInfo.wormLevels.Count, j = 0; j < i; j++) {
			// Below max level, the slider spans the current level's cost, and the ready marker
			// shows once wormExp reaches it. At max level the slider reuses the last threshold and
			// the marker stays hidden.
			if (GameInfo.wormLevels [j] < maxWormLevel) {
				expSliders [j].maxValue = wormExpTable [GameInfo.wormLevels [j]];
				expSliders [j].value = GameInfo.wormExp [j];

				if (wormExpTable [GameInfo.wormLevels [j]] > GameInfo.wormExp [j]) {
					readyToUpgradeImages [j].SetActive (false);
				} else {
					readyToUpgradeImages [j].SetActive (true);
				}
			} else {
				expSliders [j].maxValue = wormExpTable [GameInfo.wormLevels [j] - 1];
				expSliders [j].value = GameInfo.wormExp [j];
				readyToUpgradeImages [j].SetActive (false);
			}
		}
	}

	// Инициализация червей при запуске
	public void InitiallizeWorms ()
	{
		HideAllWorms ();
		UpdateWorms ();
	}

	public void ShowUpgradeImage (int wormID)
	{
		// Opens one upgrade panel at a time, and only for a worm below max level with enough
		// experience; the click sound plays either way.
		if (GameInfo.wormLevels [wormID] < maxWormLevel && wormExpTable [GameInfo.wormLevels [wormID]] <= GameInfo.wormExp [wormID]) {
			HideAllUpgradeImages ();
			upgradeImages [wormID].SetActive (true);
			upgradeWormTexts [wormID].text = string.Format (XLocalization.Get ("Upgrade for") + " {0}", wormUpgradeCostTable [GameInfo.wormLevels [wormID]]);
		}
		MenuManager.Instance.PlayOneShot (MenuManager.Instance.buttonClick);
	}

	public void HideUpgradeImage (int wormID)
	{
		upgradeImages [wormID].SetActive (false);
	}

	public void HideAllUpgradeImages ()
	{
		for (int i = upgradeImages.Length, j = 0; j < i; j++) {
			HideUpgradeImage (j);
		}
	}

	public void UpgradeWorm (int wormID)
	{
		// Checks gold here because RemoveGold changes nothing and reports nothing on short funds.
		if (AchievementsManager.CurrentGold >= wormUpgradeCostTable [GameInfo.wormLevels [wormID]]) {
			AchievementsManager.RemoveGold (wormUpgradeCostTable [GameInfo.wormLevels [wormID]]);
			// Surplus experience carries over. Example: a cost of 100 with 130 exp leaves 30 at
			// the next level.
			GameInfo.wormExp [wormID] -= wormExpTable [GameInfo.wormLevels [wormID]];
			// The level never goes past maxWormLevel, the value UpdateExp treats as maxed.
			GameInfo.wormLevels [wormID] = Mathf.Clamp (GameInfo.wormLevels [wormID] + 1, 0, maxWormLevel);
			// Persists the new level and experience before the panel is refreshed.
			GameInfo.SaveWorms ();
			HideUpgradeImage (wormID);
			UpdateExp ();
			MenuManager.Instance.PlayOneShot (MenuManager.Instance.levelUpWorm);
		}
	}
}
