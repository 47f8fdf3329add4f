/*
 * Shows the saved level of the weapon with this weaponID every frame. That ID must already be
 * present in GameInfo.weaponLevels.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponLevelText : MonoBehaviour {

	Text levelText;
	public int weaponID;

	void Start () {
		levelText = GetComponent<Text> ();

	}
	
	void Update () {
		levelText.text = GameInfo.weaponLevels [weaponID].ToString();
	}
}
