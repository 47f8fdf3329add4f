/*
 * Persistent singleton canvas that loads achievements at startup and subscribes to unlock and
 * level-up events to show short notifications. In Start it picks the portrait or landscape profile
 * window once from the screen shape. Opening that window brings the canvas to the front through
 * UIManager and pauses the game. Escape closes the window only while this canvas is on top. With
 * debug set, OnGUI draws buttons that add achievement progress, XP and gold.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook.Unity;

public class AchievementsUI : MonoBehaviour
{
    public ProfileWindow profileWindowHorizontal;
    public ProfileWindow profileWindowVertical;
    private ProfileWindow profileWindow;
    public AchievementPanel notification;

    public bool debug;

    public static AchievementsUI Instance;

	void Awake()
	{
		// A second instance destroys its own GameObject and leaves Instance pointing at the first.
		if (Instance != null) {
			Destroy (gameObject);
		} else {
			Instance = this;
			DontDestroyOnLoad (gameObject);
		}
		canvas = GetComponent<Canvas>();
	}

    private Vector2 scrollPos = Vector2.zero;

    private Canvas canvas;

    // Use this for initialization
    void Start()
    {
        // Chosen once, so rotating the device later does not switch variants.
        profileWindow = Screen.height > Screen.width ? profileWindowVertical : profileWindowHorizontal;
        notification.gameObject.SetActive(false);
        // achs is empty until this call, so any AddProgress before it only logs that the id was
        // not found.
        AchievementsManager.LoadAchievements();
        AchievementsManager.OnUnlock += ShowNotify;
        AchievementsManager.OnLevelUp += ShowLevelUpNotify;
    }

    // Update is called once per frame
    void Update()
    {
        // isTopWindow keeps Escape from closing this window while another registered canvas is
        // above it.
        if (UIManager.isTopWindow(canvas) && Input.GetKeyDown(KeyCode.Escape))
        {
            CloseProfileWindow();
        }
    }

    public void ShowNotify(Achievement ach)
    {
        // Tapping the notification opens the profile window through Instance.
        UINotification.ShowNotification(null, XLocalization.Get("Achievement obtained") + "\n" + XLocalization.Get(ach.name), 3, false, Instance.ShowProfileWindow, UINotificationParameters.TopSmall);
    }

    public void ShowLevelUpNotify(int level)
    {

        // level is 0-based, hence the + 1 in the text.
        string tempText = XLocalization.Get("Level Up!") + "\n" + XLocalization.Get("Your level now is") + " " + (level + 1).ToString();

        UINotification.ShowNotification(null, tempText, 3, false, Instance.ShowProfileWindow, UINotificationParameters.TopSmall);
    }

    public void ShowProfileWindow()
    {
        profileWindow.gameObject.SetActive(true);
        profileWindow.Setup();
        UIManager.SetToFront(canvas);
        // Pause sets Time.timeScale to 0 through AppInfo.
        AppInfo.Instance.Pause = true;
    }

    public void CloseProfileWindow()
    {
        profileWindow.gameObject.SetActive(false);
        UIManager.Remove(canvas);
    }

    private void OnGUI()
    {
        if (debug)
        {
            GUI.Label(new Rect(0, 0, 100, 50), "Achievements Debug Mode");
            if (AchievementsManager.achs.Count > 0)
            {
                // The content height is 30 px per achievement to match the button rows, so the
                // list scrolls once it is taller than half the screen.
                scrollPos = GUI.BeginScrollView(new Rect(0, 50, Screen.width / 5, Screen.height / 2), scrollPos, new Rect(0, 0, Screen.width / 5, 30 * AchievementsManager.achs.Count), false, true);
                for (int i = 0; i < AchievementsManager.achs.Count; i++)
                {
                    if (GUI.Button(new Rect(0, 30 * i, Screen.width / 5, 30),
                        AchievementsManager.achs[i].id + " : " + AchievementsManager.achs[i].CurrentProgress + "/" + AchievementsManager.achs[i].MaxProgress))
                    {
                        // Goes through AchievementsManager.AddProgress, so unlock events, XP and
                        // notifications fire as they do in play.
                        AchievementsManager.AddProgress(AchievementsManager.achs[i].id, 1);
                    }
                }
                GUI.EndScrollView(true);
            }
            if (
              GUI.Button(
                  new Rect(Screen.width - Screen.width / 5, 0, Screen.width / 5, 50),
					AchievementsManager.CurrentXP + "/" + AchievementsManager.XPToNextLevel + "\n Player Level: " +
					(AchievementsManager.CurrentLvl + 1)))
            {
                // Large XP grants exercise the multi-level climb in AddXP.
                AchievementsManager.AddXP(10000);
                Debug.Log("Added 10000 XP");
            }

            if (
            	GUI.Button(
            		new Rect(Screen.width - Screen.width / 5, 50, Screen.width / 5, 50), "Gold: " + AchievementsManager.CurrentGold))
            {
                AchievementsManager.AddGold(10000);
                Debug.Log("Added 10000 Gold");
            }
        }
    }
        
    public void ShopButton_OnClick()
    {
        ShopUI.Instance.Show();
        FB.LogAppEvent ("OpenShop");
    }

    public void ShareButton_OnClick()
    {
        SharingUI.Instance.Show("Share with friends",string.Empty,string.Empty, string.Format("I got {0} experience points in this game", AchievementsManager.CurrentXP),null,null);
    }

    public void LeaderboardButton_OnClick()
	{
        MultiplayerPanel.ShowLeaderboard();
    }
}
