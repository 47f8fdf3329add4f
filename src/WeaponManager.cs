/*
 * Drives the weapon menu: a button for each weapon with a saved level, experience sliders,
 * ready-to-upgrade markers and gold-paid upgrades. A weapon's ID indexes every parallel array here
 * and keys GameInfo's level and experience data. An upgrade deducts the gold cost and the
 * experience threshold, raises the level up to maxWeaponLevel, saves, and refreshes the display.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class WeaponManager : MonoBehaviour {

	public static WeaponManager Instance;

	public GameObject[] moreWeaponButtons;

	public GameObject[] weaponButtons;

	public GameObject[] readyToUpgradeImage;
	public GameObject[] upgradeImages;
	public Text[] upgradeWeaponTexts;

	public Slider[] expSliders;

	public int maxWeaponLevel;

	[System.Serializable]
	public class WeaponExpTable{
		/// <summary>
		/// Indexed by current level: the entry at index L is the experience, or the gold in the
		/// cost tables, needed to upgrade from level L.
		/// </summary>
		public int[] expTable;
	}

	public WeaponExpTable[] weaponExpTables;
	public WeaponExpTable[] weaponUpgradeCostTables;


	void Awake(){
		Instance = this;
	}

	void Start () {
		// The maximum level comes from the first weapon's table length. Example: length 5 allows
		// levels up to 5, and only levels below 5 index expTable by level.
		maxWeaponLevel = weaponExpTables [0].expTable.Length;
		HideAllUpgradeImages ();

		InitiallizeWeapon ();
	}
	
	void Update () {
	
	}

	public void UpdateWeapons(){
		DisableAllWeapon ();
		// Keys of weaponLevels index weaponButtons, so every saved ID needs a button.
		foreach (KeyValuePair<int, int> weaponLevel in GameInfo.weaponLevels) {
			weaponButtons [weaponLevel.Key].SetActive (true);
		}

		UpdateExp ();
	}

	public void UpdateExp(){
		foreach (KeyValuePair<int, int> weaponExp in GameInfo.weaponExp) {
			// Every key in weaponExp must also exist in weaponLevels. Below max, the marker shows
			// once experience reaches the threshold: threshold 100 with 100 experience shows it,
			// and 99 hides it.
			if (GameInfo.weaponLevels [weaponExp.Key] < maxWeaponLevel) {
				expSliders [weaponExp.Key].maxValue = weaponExpTables [weaponExp.Key].expTable [GameInfo.weaponLevels [weaponExp.Key]];
				expSliders [weaponExp.Key].value = GameInfo.weaponExp [weaponExp.Key];
				if (weaponExpTables [weaponExp.Key].expTable [GameInfo.weaponLevels [weaponExp.Key]] > GameInfo.weaponExp [weaponExp.Key]) {
					readyToUpgradeImage [weaponExp.Key].SetActive (false);
				} else {
					readyToUpgradeImage [weaponExp.Key].SetActive (true);
				}
			} else {
				// At max level, the slider uses the last table entry (level - 1) and the marker
				// stays hidden.
				expSliders [weaponExp.Key].maxValue = weaponExpTables [weaponExp.Key].expTable [GameInfo.weaponLevels [weaponExp.Key] - 1];
				expSliders [weaponExp.Key].value = GameInfo.weaponExp [weaponExp.Key];
				readyToUpgradeImage [weaponExp.Key].SetActive (false);
			}
			
		}
	}

	private void InitiallizeWeapon(){
		DisableAllWeapon ();
		UpdateWeapons ();
	}

	private void DisableAllWeapon(){
		int lenght = weaponButtons.Length;
		for (int i = 0; i < lenght; i++) {
			weaponButtons [i].SetActive (false);
		}
	}

	public void ShowUpgradeImage(int weaponID){
		// The popup opens only below max level with enough experience; the click sound plays
		// either way.
		if (GameInfo.weaponLevels [weaponID] < maxWeaponLevel && weaponExpTables [weaponID].expTable [GameInfo.weaponLevels [weaponID]] <= GameInfo.weaponExp [weaponID]) {
			HideAllUpgradeImages ();
			upgradeImages [weaponID].SetActive (true);
			// The label shows the gold cost for the current level from the cost table.
			upgradeWeaponTexts [weaponID].text = string.Format (XLocalization.Get ("Upgrade for")+" {0}", weaponUpgradeCostTables[weaponID].expTable[GameInfo.weaponLevels [weaponID]]);
		}
		MenuManager.Instance.PlayOneShot (MenuManager.Instance.buttonClick);
	}

	public void HideUpgradeImage(int weaponID){
		upgradeImages [weaponID].SetActive (false);
	}

	public void HideAllUpgradeImages(){
		int lenght = upgradeImages.Length;

		for (int i = 0; i < lenght; i++) {
			HideUpgradeImage (i);
		}
	}

	public void UpgradeWeapon(int weaponID){
		// Gold is checked against the cost at the current level.
		if (AchievementsManager.CurrentGold >= weaponUpgradeCostTables [weaponID].expTable [GameInfo.weaponLevels [weaponID]]) {
			AchievementsManager.RemoveGold (weaponUpgradeCostTables [weaponID].expTable [GameInfo.weaponLevels [weaponID]]);
			// Surplus experience carries over: 130 against a threshold of 100 leaves 30.
			GameInfo.weaponExp [weaponID] -= weaponExpTables [weaponID].expTable [GameInfo.weaponLevels [weaponID]];
			GameInfo.weaponLevels [weaponID] = Mathf.Clamp (GameInfo.weaponLevels [weaponID] + 1, 0, maxWeaponLevel);
			// The new level is saved before the display is refreshed.
			GameInfo.SaveWeapon ();
			HideUpgradeImage (weaponID);
			UpdateExp ();
			MenuManager.Instance.PlayOneShot(MenuManager.Instance.levelUpWeapon);
		}
	}
}
