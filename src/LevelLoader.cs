/*
 * Loads a scene asynchronously from a coroutine and copies the load progress into a UI fill bar
 * each frame. In delayed mode, activation is held back. Once progress reaches 0.9, a localized
 * touch prompt is shown, the bar's parent is hidden, and any key press lets the scene activate.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class LevelLoader : MonoBehaviour {

	public Image loadingBar;
	public Text loadingText;
	AsyncOperation async;

	public static LevelLoader Instance;

	void Awake(){
		Instance = this;
	}

	public void LoadLevel(string sceneName, bool delayed=false){
		StartCoroutine(LoadLevelAsync(sceneName, delayed));
	}

	IEnumerator LoadLevelAsync (string sceneName, bool delayed) {
		async = SceneManager.LoadSceneAsync(sceneName);

		while (!async.isDone) {
			yield return new WaitForEndOfFrame ();
			loadingBar.fillAmount = async.progress;

			if (delayed) {
				async.allowSceneActivation = false;
				// While allowSceneActivation is false, Unity holds progress at 0.9, so this
				// threshold is where the load waits for a key.
				if (async.progress >= .9f) {
					loadingText.text = XLocalization.Get ("TouchToStart");
					loadingBar.fillAmount = 1f;
					loadingBar.transform.parent.gameObject.SetActive (false);
					if (Input.anyKey)
						async.allowSceneActivation = true;
				}
			}
		}

		yield return async;
	}
}
