/*
 * Shows the chosen worm theme's sprite in a UI Image, refreshed every frame so a theme change
 * appears at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class WormImage : MonoBehaviour {

	Image wormImage;

	void Start () {
		wormImage = GetComponent<Image> ();
	}
	
	void Update () {
		wormImage.sprite = GameInfo.Instance.wormSprites [(int)GameInfo.wormTheme];
	}
}
