/*
 * A single leaderboard panel. It is loaded from Resources on demand, put at the front of
 * UIManager's windows while open, and closed by Escape only when it is the top window. Its static
 * canvas is shared by the static show and close calls. Opening it pauses the app through AppInfo,
 * and its share button posts the real user's score with callbacks that only print.
 */
using System.Collections.Generic;
using UnityEngine;
using Multiplayer;
using Facebook.Unity;
using Twitter;
using UnityEngine.UI;

public class MultiplayerPanel : MonoBehaviour
{
    const string PREFAB_NAME = "MultiplayerPanel";

    public static MultiplayerPanel Instance;

    private static Canvas canvas;

    void Awake()
    {
        // A second copy destroys itself, and canvas still comes from the first copy.
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        canvas = Instance.GetComponent<Canvas>();

        UIManager.SetToFront(canvas);
    }



    // Update is called once per frame

    void Update()
    {
        if (UIManager.isTopWindow(canvas))
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Close();
            }
        }
    }

    static FacebookDelegate<IShareResult> facebookCallback = (IShareResult result) =>
    {
        print("Facebook sharing complete");
    };

    static PostTweetCallback twitterCallback = (bool success) =>
    {
        print("Twitter sharing complete");
    };

    public static void ShowLeaderboard()
    {
        if (Instance == null)
        {
            var prefab = Resources.Load<MultiplayerPanel>(PREFAB_NAME);
            if (prefab != null)
            {
                // Instantiating an active prefab runs its Awake, which sets Instance and canvas
                // before SetToFront below.
                Instance = Instantiate(prefab);
            }
            else
            {
                Debug.LogError("[MultiplayerPanel] Missing prefab");
            }
        }
        AppInfo.Instance.Pause = true;
        UIManager.SetToFront(canvas);
    }

    public static void CloseLeaderBoard()
    {
        if (Instance != null)
        {
            Instance.Close();
            UIManager.Remove(canvas);
        }
    }

    public void Sharing()
    {
        SharingUI.Instance.Show(XLocalization.Get("Your score") + " " + Users.ScoreRealUser.ToString(), string.Empty, string.Empty, XLocalization.Get("My score in this game") + " " +Users.ScoreRealUser.ToString(), facebookCallback, twitterCallback);
    }

    public void AchievementsButton()
    {
        if (AchievementsUI.Instance != null)
        {
            AchievementsUI.Instance.ShowProfileWindow();
        }
    }


    /// <summary>
    /// Destroyed Unity objects compare equal to null, so a later ShowLeaderboard loads a new copy.
    /// </summary>
    public void Close()
    {
        UIManager.Remove(canvas);
        Destroy(gameObject);
    }
}
