/*
 * Rebuilds the profile screen on each Setup call. It destroys the old achievement panels and
 * instantiates one per loaded achievement under the container. It then refreshes the level, gold,
 * XP bar, player name and shop button. AchievementPanel calls Setup again after a reward is
 * claimed, so the whole list is recreated rather than patched.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ProfileWindow : MonoBehaviour
{
    public Text playerLvlField;
    public Text playerGoldField;
	public Image playerXPBar;
    public InputField playerNameField;

    public GameObject achievementsContainer;
    public AchievementPanel achievementPrefab;
    private List<AchievementPanel> achievementPanels = new List<AchievementPanel>();

    public GameObject shopButton;

    public void Setup()
    {

        if (achievementPanels.Count > 0)
        {
            foreach (AchievementPanel achievementPanel in achievementPanels)
            {
                // Destroy takes effect at the end of the frame; clearing the list right after
                // keeps these panels from being reused.
                Destroy(achievementPanel.gameObject);
            }
        }
        achievementPanels.Clear();
        for (int i = 0; i < AchievementsManager.achs.Count; i++)
        {
            AchievementPanel achPanel = Instantiate(achievementPrefab);
            achPanel.transform.SetParent(achievementsContainer.transform);
            achPanel.transform.localScale = Vector3.one;
            achPanel.Setup(AchievementsManager.achs[i]);
            achievementPanels.Add(achPanel);
			// Set inside the loop, so with no achievements the level and gold texts keep their
			// previous values.
			playerLvlField.text = (AchievementsManager.CurrentLvl + 1).ToString();
            playerGoldField.text = AchievementsManager.CurrentGold.ToString();
        }

		// The bar's fill is the experience above the current level's floor, divided by the gap up to
		// the next threshold; at the last level there is no gap and the bar is full.
		playerXPBar.fillAmount = AchievementsManager.XPToNextLevel == AchievementsManager.CurrentXPFloor ? 1 : (float)(AchievementsManager.CurrentXP-AchievementsManager.CurrentXPFloor) / (float)(AchievementsManager.XPToNextLevel-AchievementsManager.CurrentXPFloor);

        // The name field reads its value from AppInfo, which stores it in PlayerPrefs.
        playerNameField.text = AppInfo.Instance.PlayerName;

        shopButton.SetActive (Shop.Instance.useShop);
    }

    public void OnEndEditPlayerName(string text)
    {
        // Saves the field's current text rather than the passed argument.
        AppInfo.Instance.PlayerName = playerNameField.text;
    }
}
