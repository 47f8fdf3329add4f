using UnityEngine;

/// <summary>
/// A window kept across scenes as AchievementsUI is: the first instance stays, later copies destroy
/// themselves. It opens and closes through UIManager.
/// </summary>
public class WindowUI<T> : MonoBehaviour where T : WindowUI<T>
{
	public static T Instance;

	public GameObject window;

	private Canvas canvas;

	void Awake()
	{
		if (Instance != null)
		{
			Destroy(gameObject);
		}
		else
		{
			Instance = (T)this;
			DontDestroyOnLoad(gameObject);
		}
		canvas = GetComponent<Canvas>();
	}

	protected void Open()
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
