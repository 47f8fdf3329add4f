/*
 * Shows the saved level of the worm with this wormID every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class WormLevelText : MonoBehaviour {

	Text levelText;
	public int wormID;

	void Start () {
		levelText = GetComponent<Text> ();

	}
	
	void Update () {
		levelText.text = GameInfo.wormLevels [wormID].ToString();
	}
}
