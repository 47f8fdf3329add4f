/*
 * Copies the root object's Worm health into the attached Slider each frame, and matches the worm's
 * scale so the bar flips with it.
 */
using UnityEngine;
using UnityEngine.UI;

public class HPSlider : MonoBehaviour {

	Worm worm;
	Slider slider;

	void Start () {
		worm = transform.root.gameObject.GetComponent<Worm>();
		slider = GetComponent<Slider>();
		slider.maxValue = worm.maxHP;
	}

	void Update () {
		slider.value = worm.currentHP;
		slider.gameObject.transform.localScale = worm.transform.localScale;
	}
}
