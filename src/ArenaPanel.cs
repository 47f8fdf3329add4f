/*
 * Lets the player page through arenas, showing each arena's image, hiding the back button at the
 * first arena and the forward button at the last, and showing a lock panel while GameInfo.rating
 * is below that arena's ratingNeeded. On start it selects the highest arena the rating unlocks.
 * Instance exposes the current id and the thresholds to the lock panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArenaPanel : MonoBehaviour
{
    public static ArenaPanel Instance;
    [HideInInspector]
    public int currentArenaID;
    /// <summary>
    /// ratingNeeded and arenaImages are both indexed by currentArenaID, so they need the same
    /// length.
    /// </summary>
    public int[] ratingNeeded;
    public Sprite[] arenaImages;
    public Image arenaImage;
    public GameObject arenaLockingPanel;
    public GameObject forwardButton;
    public GameObject backButton;

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        ChooseLastAvailableArena();
        CheckForLockingPanel();
    }

    // Update is called once per frame

    void Update()
    {

    }

    private void ChooseLastAvailableArena()
    {
        int n = ratingNeeded.Length;
        // Scanning from the last arena down makes the first met threshold the highest one; e.g.
        // thresholds {0, 400, 800} and rating 500 select id 1. If no threshold is met, the id,
        // image and buttons stay as they were.
        for (int i = n - 1; i >= 0; i--)
        {
            if (GameInfo.rating >= ratingNeeded[i])
            {
                currentArenaID = i;
                UpdateArenaImage();
                UpdateforwardBackButtons();
                return;
            }
        }
    }

    private void UpdateforwardBackButtons()
    {
        if (currentArenaID == 0)
        {
            backButton.SetActive(false);
        } else
        {
            backButton.SetActive(true);
        }
        if (currentArenaID == arenaImages.Length - 1)
        {
            forwardButton.SetActive(false);
        } else
        {
            forwardButton.SetActive(true);
        }
    }
    public void UpdateArenaImage()
    {
        arenaImage.sprite = arenaImages[currentArenaID];
    }

    public void NextArenaButton()
    {
        currentArenaID++;
        // At either end the clamp keeps the id where it was, so the press only refreshes the view.
        currentArenaID = Mathf.Clamp(currentArenaID, 0, ratingNeeded.Length - 1);
        UpdateArenaImage();
        CheckForLockingPanel();
        UpdateforwardBackButtons();
    }

    public void PreviousArenaButton()
    {
        currentArenaID--;
        currentArenaID = Mathf.Clamp(currentArenaID, 0, ratingNeeded.Length - 1);
        UpdateArenaImage();
        CheckForLockingPanel();
        UpdateforwardBackButtons();
    }

    public void CheckForLockingPanel()
    {
        arenaLockingPanel.SetActive(true);
        arenaLockingPanel.SetActive(false);
        if (GameInfo.rating < ratingNeeded[currentArenaID])
        {
            arenaLockingPanel.SetActive(true);
        } else
        {
            arenaLockingPanel.SetActive(false);
        }
    }
}
