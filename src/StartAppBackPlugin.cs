/*
 * On start, loads a StartApp ad. On Escape (the Android back key), the ad SDK is given the press
 * first, and the application quits when onBackPressed returns false.
 */
using UnityEngine;
using StartApp;

public class StartAppBackPlugin : MonoBehaviour {

	void Start() {
		StartAppWrapper.loadAd();
	}
	
	void Update() {
		if (Input.GetKeyUp(KeyCode.Escape)) {
			if (!StartAppWrapper.onBackPressed(gameObject.name)) {
				exit();
			}
		}
	}
	
	private void exit() {
		Application.Quit();
	}
}
