/*
 * A timed Bullet that counts down from timeToExplode and destroys its object once the count passes
 * zero. Meanwhile a canvas is kept one unit above it, upright, and shows the time left.
 */
using UnityEngine;
using UnityEngine.UI;

public class Grenade : Bullet {

	public Transform rootCanvas;
	public Text timerText;

	public float timeToExplode;

	float timeRemaining;

	Vector3 initialCanvasRotation;
	Vector3 offset;

	void Start () {
		timeRemaining = timeToExplode;
		initialCanvasRotation = rootCanvas.rotation.eulerAngles;
		offset = new Vector3(0, 1, 0);
	}

	void Update () {
		timeRemaining -= Time.deltaTime;
		if(timeRemaining < 0)
		{
			Destroy(gameObject);
		}
		UpdateTimerText();
		UpdateCanvas();
	}

	void UpdateTimerText()
	{
		// Shows one decimal place, so 2.347 displays as "2.3s".
		timerText.text = string.Format("{0}s", Mathf.Round(timeRemaining * 10.0f) / 10.0f );
	}

	void UpdateCanvas()
	{
		rootCanvas.position = transform.position + offset;
		rootCanvas.rotation = Quaternion.Euler( Vector3.zero );
	}
}
