/*
 * Keeps reward chest slots, one for each entry of chests. Each slot moves through noChest,
 * chestPlaced, opening and ready, and is saved in PlayerPrefs under keys prefixed by
 * GameInfo.path. A won match places a chest in the first empty slot. Tapping a placed chest starts
 * a timed opening; only one may run at a time, tracked by canOpen and by openingChestID (-1 for
 * none). Every frame the remaining time is recomputed from the saved start time into the static
 * remainingTimeToOpen that the timer UI reads, and tapping a ready chest empties its slot while a
 * reward panel flies out of it.
 */
using UnityEngine;
using System;

public class ChestManager : MonoBehaviour {

    public enum ChestStage
    { noChest, chestPlaced, opening, ready }
    public static ChestManager Instance;
    public GameObject[] chests;
    public GameObject[] chestTimerImages;
    public GameObject[] chestOpenedButtons;
    /// <summary>
    /// The slot arrays chests, chestTimerImages, chestOpenedButtons and chestStages share one
    /// index, so they need equal length.
    /// </summary>
    public ChestStage[] chestStages = new ChestStage[3];
    public int openingChestID;
    public static float remainingTimeToOpen;
    [HideInInspector]
    public float startOpeningTime;
    /// <summary>
    /// Opening time in seconds: 10800 s is 3 h.
    /// </summary>
    public static float timeToOpenChest = 10800f;
    public float timeToShowRewardPanel;
    public GameObject rewardPanel;
    public Transform rewardPanelPosition;
    public bool canOpen = true;

    private void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start ()
    {
        LoadChests();
        LoadOpeningChestID();
        UpdateChestImages();
        LoadStartOpeningTime();
        // A pending win is used once: the chest is added, the flag is cleared and both are saved,
        // so reloading the scene adds no second chest.
        if (GameInfo.win)
        {
            AddRewardChest();
            GameInfo.win = false;
            GameInfo.SaveWinAndWinStreak();
            SaveChests();
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
        UpdateTimeRemaining();
        // When the timer passes zero, the opening slot becomes ready and another chest may be
        // opened.
        if (openingChestID > -1 && remainingTimeToOpen < 0)
        {
            chestStages[openingChestID] = ChestStage.ready;
            UpdateChestImages();
            canOpen = true;
            openingChestID = -1;
        }
	}
    public void SaveOpeningChestID()
    {
        PlayerPrefs.SetInt(string.Format(GameInfo.path + "OpeningChestID"), openingChestID);
    }
    public void LoadOpeningChestID()
    {
        // The default of -1 means no chest is opening.
        openingChestID = PlayerPrefs.GetInt(string.Format(GameInfo.path + "OpeningChestID"), -1);
    }
    public void SaveChests()
    {
        int n = chests.Length;
        for (int i = 0; i < n; i++)
        {
            PlayerPrefs.SetInt(string.Format(GameInfo.path + "chestStage{0}", i), (int)chestStages[i]);
        }
    }
    public void LoadChests()
    {
        int n = chests.Length;
        for (int i = 0; i < n; i++)
        {
            chestStages[i] = (ChestStage)PlayerPrefs.GetInt(string.Format(GameInfo.path + "chestStage{0}", i), (int)ChestStage.noChest);
            // A slot saved mid-opening blocks new openings after a reload.
            if (chestStages[i] == ChestStage.opening)
            {
                canOpen = false;
            }
        }
    }
    public void AddOpenedChest()
    {
        for (int i = 0; i < chestStages.Length; i++)
        {
            if (chestStages[i] == ChestStage.noChest)
            {
                // Fills the first empty slot as already ready; this method does not save.
                chestStages[i] = ChestStage.ready;
                break;
            }
            Debug.Log("There is no free chest places");
        }
        UpdateChestImages();
    }
    public void AddRewardChest()
    {
        for (int i = 0; i < chestStages.Length; i++)
        {
            if (chestStages[i] == ChestStage.noChest)
            {
                chestStages[i] = ChestStage.chestPlaced;
                break;
            }
            Debug.Log("There is no free chest places");
        }
        UpdateChestImages();
    }
    void UpdateChestImages()
    {
        for (int i = 0; i < chestStages.Length; i++)
        {
            switch (chestStages[i])
            {
                case (ChestStage.noChest):
                    chests[i].SetActive(false);
                    chestOpenedButtons[i].SetActive(false);
                    chestTimerImages[i].SetActive(false);
                    break;
                case (ChestStage.chestPlaced):
                    chests[i].SetActive(true);
                    chestOpenedButtons[i].SetActive(false);
                    chestTimerImages[i].SetActive(false);
                    break;
                case (ChestStage.opening):
                    chests[i].SetActive(true);
                    chestOpenedButtons[i].SetActive(false);
                    chestTimerImages[i].SetActive(true);
                    break;
                case (ChestStage.ready):
                    chests[i].SetActive(false);
                    chestOpenedButtons[i].SetActive(true);
                    chestTimerImages[i].SetActive(false);
                    break;
            }
        }
    }
    public void TryOpenChest(int chestID)
    {
        // A ready chest gives its reward and empties its slot, so the check below then finds
        // noChest and does nothing.
        if (chestStages[chestID] == ChestStage.ready)
        {
            ShowRewardPanel(chestID);
            RemoveChest(chestID);
        }
        // A placed chest starts opening only while no other chest is opening.
        if (chestStages[chestID] == ChestStage.chestPlaced && canOpen)
        {
            StartOpening(chestID, timeToOpenChest);
            ShowSpeedUpPanel();
            UpdateChestImages();
        }
    }

    void ShowRewardPanel(int chestID)
    {
        rewardPanel.SetActive(true);
        // The panel starts on the chest, scaled by chest size over arena panel size, and tweens to
        // rewardPanelPosition at scale 1; e.g. a 200-wide chest in a 1000-wide panel starts at x
        // scale 0.2.
        Rect arenaScreen = ArenaPanel.Instance.gameObject.GetComponent<RectTransform>().rect;
        Rect chestScreen = chests[chestID].GetComponent<RectTransform>().rect;
        Vector3 scale = new Vector3(chestScreen.width / arenaScreen.width, chestScreen.height / arenaScreen.height, 1);
        rewardPanel.transform.position = chests[chestID].transform.position;
        rewardPanel.transform.localScale = scale;
        LeanTween.move(rewardPanel, rewardPanelPosition.position, timeToShowRewardPanel);
        LeanTween.scale(rewardPanel, new Vector2(1, 1), timeToShowRewardPanel);
    }

    public void RemoveChest(int chestID)
    {
        chests[chestID].SetActive(false);
        chestOpenedButtons[chestID].SetActive(false);
        chestStages[chestID] = ChestStage.noChest;
        // Removing the chest that was opening also clears the opening id.
        if (chestID == openingChestID)
        {
            openingChestID = -1;
        }
        SaveOpeningChestID();
        UpdateChestImages();
        SaveChests();
    }
    public void StartOpening(int chestID, float timeToOpen)
    {
        canOpen = false;
        openingChestID = chestID;
        SaveOpeningChestID();
        chestStages[chestID] = ChestStage.opening;
        SaveChests();
        // Time is stored as seconds since the start of the current year as a float;
        // UpdateTimeRemaining reads a start later in the year than now as last year's.
        int curYear = DateTime.Now.Year;
        DateTime referenceDate = new DateTime(curYear, 1, 1);
        startOpeningTime = (float)DateTime.Now.Subtract(referenceDate).TotalSeconds;
        AddNotification(chestID, timeToOpen);
        SaveStartOpeningTime();
        SaveOpeningChestID();
        // Sets the remaining time at once; after that, Update recomputes it from startOpeningTime
        // every frame.
        CalculateTimeRamaining(timeToOpen);
    }

    public void CalculateTimeRamaining(float timeToOpen)
    {
        remainingTimeToOpen = timeToOpen;
    }

    public void SaveStartOpeningTime()
    {
        PlayerPrefs.SetFloat(string.Format(GameInfo.path + "startOpeningTime"), startOpeningTime);
    }

    public void LoadStartOpeningTime()
    {
        startOpeningTime = PlayerPrefs.GetFloat(string.Format(GameInfo.path + "startOpeningTime"), 0);
    }

    public void UpdateTimeRemaining()
    {
        DateTime newYear = new DateTime(DateTime.Now.Year, 1, 1);
        float now = (float)DateTime.Now.Subtract(newYear).TotalSeconds;
        // A start later in the year than now began last year, so it counts from before New Year.
        float start = startOpeningTime > now ? startOpeningTime - (float)newYear.Subtract(newYear.AddYears(-1)).TotalSeconds : startOpeningTime;
        // E.g. with a start of 31,535,000 s last year and now at 1,000 s, a 365-day year gives
        // start = 31,535,000 − 31,536,000 = −1,000, so remaining = −1,000 + 10,800 − 1,000 = 8,800
        // s.
        remainingTimeToOpen = start + timeToOpenChest - now;
    }

    public void ShowSpeedUpPanel()
    {
        SharingUI.Instance.Show("Open faster?", "-50%", "-50%", "Nice game", delegate (Facebook.Unity.IShareResult result)
        {
            // Sharing on either network moves the start back by half the remaining time, e.g. 2 h
            // left becomes 1 h, and sends the reminder again at the time now left.
            startOpeningTime -= remainingTimeToOpen / 2;
            SaveStartOpeningTime();
            AddNotification(openingChestID, remainingTimeToOpen / 2);
        }, delegate (bool success)
        {
            // The second callback, for the other network, applies the same halving.
            startOpeningTime -= remainingTimeToOpen / 2;
            SaveStartOpeningTime();
            AddNotification(openingChestID, remainingTimeToOpen / 2);
        });
    }

    void AddNotification(int notificationID, float timeToOpen)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // Uses id chestID+1, so a speed-up replaces the reminder sent at the start.
            LocalNotification.SendNotification(notificationID + 1, TimeSpan.FromSeconds(timeToOpen), "", "Your box is opened");
        }
    }
}
