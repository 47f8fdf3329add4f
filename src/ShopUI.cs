using UnityEngine;

/// <summary>
/// The shop window, kept across scenes like AchievementsUI. Nothing is sold here.
/// </summary>
public class ShopUI : MonoBehaviour
{
	public static ShopUI Instance;

	public GameObject window;

	private Canvas canvas;

	void Awake()
	{
		// Only the first instance survives scene loads, and later copies destroy themselves.
		if (Instance != null)
		{
			Destroy(gameObject);
		}
		else
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);
		}
		canvas = GetComponent<Canvas>();
	}

	public void Show()
	{
		window.SetActive(true);
		UIManager.SetToFront(canvas);
	}

	public void Close()
	{
		window.SetActive(false);
		UIManager.Remove(canvas);
	}
}
