using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The end-of-battle panel: the result, the gold and rating won, and the mark as stars.
/// </summary>
public class GameMenu : MonoBehaviour
{
	public static GameMenu Instance;

	public GameObject panel;
	public Text resultText, goldText, ratingText;
	public GameObject[] stars;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Shows the first mark stars (none for -1, a loss) and credits the gold won.
	/// </summary>
	public void OnEnd(bool win, int gold, int rating, int mark)
	{
		panel.SetActive(true);
		resultText.text = XLocalization.Get(win ? "You win!" : "You lose!");
		goldText.text = gold.ToString();
		ratingText.text = rating.ToString();
		for (int i = 0; i < stars.Length; i++)
		{
			stars[i].SetActive(i < mark);
		}
		AchievementsManager.AddGold(gold);
		AppInfo.Instance.Pause = true;
	}

	public void MenuButton()
	{
		AppInfo.Instance.Pause = false;
		LevelLoader.Instance.LoadLevel("Menu");
	}
}
