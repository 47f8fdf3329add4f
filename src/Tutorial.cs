/*
 * Walks a new player through camera, zoom, aim and shoot steps, showing one on-screen hint at a
 * time. StartTutorial polls every frame once the main camera's SmoothFollow is ready. Each stage
 * shows its hint once and names the GameManager action that completes it. When
 * GameManager.Instance.currentAction matches that action, the hint closes and the stage advances.
 * The final stage waits on no action; LastTutorialNotification ends the run after 8 seconds and
 * saves that the tutorial is done.
 */
using UnityEngine;
using System.Collections;

public class Tutorial : MonoBehaviour {
	public TutorialStage tutorialStage;
	public UINotification notification;
	public GameManager.CurrentAction stageRequired;
	/// <summary>
	/// Makes each stage show its hint only once; it is cleared when the stage advances.
	/// </summary>
	bool stageIsExecuting;
	public UINotification currentNotification;
	// Use this for initialization
	void Start () {
		// When GameInfo.tutorial is false, the object removes itself and no hint appears.
		if (!GameInfo.tutorial) {
			Destroy(this.gameObject);
			return;
		}
		StartCoroutine(StartTutorial());
	}

	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator StartTutorial() {
		while (tutorialStage!=TutorialStage.goodLuck) {
			if (Camera.main.GetComponent<SmoothFollow> ().ready) {
				switch (tutorialStage) {
				// A stage is named for the step just completed, so stage none asks for the first
				// action, moving the camera.
				case TutorialStage.none:
						if (!stageIsExecuting) {
							notification = UINotification.ShowNotification (null, "Swipe to move camera.", 0, false, null, UINotificationParameters.TopSmall);
							stageRequired = GameManager.CurrentAction.movingCamera;
							stageIsExecuting = true;
						}
					break;
				case  TutorialStage.move:
						if (!stageIsExecuting) {
							notification = UINotification.ShowNotification (null, "Pinch with two fingers to zoom in or out.", 0, false, null, UINotificationParameters.TopSmall);
							stageRequired = GameManager.CurrentAction.zoomingCamera;
							stageIsExecuting = true;
						}
					break;
				case TutorialStage.zoom:
					if (!stageIsExecuting) {
						notification = UINotification.ShowNotification (null, "Click on weapon button to start aiming.", 0, false, null, UINotificationParameters.TopSmall);
						stageRequired = GameManager.CurrentAction.aiming;
						stageIsExecuting = true;
					}
					break;
				case TutorialStage.aiming:
						Debug.Log ("stageRequired" + stageRequired.ToString ());
					if (!stageIsExecuting) {
						notification = UINotification.ShowNotification (null, "Touch the screen to start shooting.", 0, false, null, UINotificationParameters.TopSmall);
						stageRequired = GameManager.CurrentAction.shooting;
						stageIsExecuting = true;
					}
					break;
				case TutorialStage.shooting:
						if (!stageIsExecuting) {
							notification = UINotification.ShowNotification (null, "Take the finger away from the touch screen to shoot.", 0, false, null, UINotificationParameters.TopSmall);
							stageRequired = GameManager.CurrentAction.shot;
							stageIsExecuting = true;
						}
					break;
				case TutorialStage.shot:
						if (!stageIsExecuting) {
							notification = UINotification.ShowNotification (null, "Good luck. Try to win your opponent.", 0, false, null, UINotificationParameters.TopSmall);
							// Requiring none keeps the check below from advancing, so the loop
							// stays here until LastTutorialNotification destroys the object.
							stageRequired = GameManager.CurrentAction.none;
							stageIsExecuting = true;
							StartCoroutine (LastTutorialNotification ());
						}
					break;
			}
		}
			if (stageRequired != GameManager.CurrentAction.none) {
					if (stageRequired == GameManager.Instance.currentAction) {
						if (notification) {
							notification.Close ();
						}
						NextStage ();
						stageIsExecuting = false;
					}
			}
			
			yield return new WaitForSeconds(Time.deltaTime);
		}
	}

	IEnumerator LastTutorialNotification() {
		yield return new WaitForSeconds (8);
		notification.Close ();
		GameInfo.tutorial = false;
		GameInfo.SaveTutorial ();
		Destroy (this.gameObject);
	}

	void NextStage() {
		// Relies on the declared enum order matching the hint sequence.
		tutorialStage = (TutorialStage)((int)tutorialStage + 1);
		Debug.Log ("tutorialStage is " + tutorialStage.ToString());
	}

	public enum TutorialStage {
		none,
		move,
		zoom,
		aiming,
		shooting,
		shot,
		goodLuck,
	}

}
