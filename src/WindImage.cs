/*
 * One of a pair of wind gauges. Each frame, the left image fills for negative wind force and the
 * right for zero or positive force, while the other gauge is emptied.
 */
using UnityEngine;
using UnityEngine.UI;

public class WindImage : MonoBehaviour {

	public bool leftImage;

	void Start () {
	
	}
	
	void Update () {
		UpdateWindImage ();
	}

	public void UpdateWindImage(){
		if (GameManager.Instance.windArea.forceMagnitude < 0f) {
			if (leftImage) {
				// Example: force -3 with windDifference.x of -6 fills half, so x must share the
				// force's sign for the gauge to fill.
				gameObject.GetComponent<Image> ().fillAmount = GameManager.Instance.windArea.forceMagnitude / GameManager.Instance.windDifference.x;
			} else {
				gameObject.GetComponent<Image> ().fillAmount = 0f;
			}
		} else {
			if (leftImage) {
				gameObject.GetComponent<Image> ().fillAmount = 0f;
			} else {
				// Positive force is divided by windDifference.y: force 2 with y = 4 fills half.
				gameObject.GetComponent<Image> ().fillAmount = GameManager.Instance.windArea.forceMagnitude / GameManager.Instance.windDifference.y;
			}

		}
	}
}
