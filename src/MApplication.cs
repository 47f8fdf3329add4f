using UnityEngine;

/// <summary>
/// The screen and world areas the UI aligns to, measured once in Awake.
/// </summary>
public class MApplication : MonoBehaviour
{
	public static MApplication instance;

	/// <summary>
	/// The screen size the UI is designed for, in pixels.
	/// </summary>
	public Vector2 designSize = new Vector2(1280, 720);

	/// <summary>
	/// The screen rectangle in pixels.
	/// </summary>
	public Rect viewArea;

	/// <summary>
	/// Screen pixels per design pixel, so that the whole design fits the screen.
	/// </summary>
	public float scaleFactor;

	/// <summary>
	/// The world rectangle the main camera shows.
	/// </summary>
	public Rect worldViewArea;

	void Awake()
	{
		instance = this;
		viewArea = new Rect(0, 0, Screen.width, Screen.height);
		scaleFactor = Mathf.Min(Screen.width / designSize.x, Screen.height / designSize.y);
		Vector3 min = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 10));
		Vector3 max = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 10));
		worldViewArea = new Rect(min.x, min.y, max.x - min.x, max.y - min.y);
	}
}
