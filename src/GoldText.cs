/*
 * Shows AchievementsManager.CurrentGold in the attached Text, refreshed every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoldText : MonoBehaviour {

	Text goldText;
	
	void Start () {
		goldText = GetComponent<Text>();
	}
	
	void Update () {
		goldText.text = AchievementsManager.CurrentGold.ToString();
	}
}
