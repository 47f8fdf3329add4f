/*
 * Theme picker panel. Theme buttons set GameInfo.wormTheme from an integer, and OK marks a theme
 * as chosen, saves it and hides the panel.
 */
using UnityEngine;

public class WormThemeChoosingPanel : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}

	public void OkButton(){
		GameInfo.themeChosen = true;
		GameInfo.SaveTheme ();
		gameObject.SetActive (false);
	}

	public void ThemeButton(int themeNumber){
		// The integer is cast straight to the enum, so each button must pass a defined theme's
		// value.
		GameInfo.wormTheme = (GameInfo.WormTheme) themeNumber;
	}
}
