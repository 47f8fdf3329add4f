/*
 * Shows ChestManager's remaining opening time as hours, minutes and seconds, refreshed every
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChestTimerText : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        GetComponent<Text>().text = TimeRemainingText();

    }

    string TimeRemainingText()
    {
        float seconds = ChestManager.remainingTimeToOpen;
        // Each part is truncated: 3725 s gives 1h 2m 5s.
        int hours = (int)(seconds / 3600);
        int minutes = (int)((seconds - hours * 3600) / 60);
        int sec = (int)((seconds - hours * 3600 - minutes * 60));
        string text = string.Format("{0}h {1}m {2}s", hours, minutes, sec);
        Debug.Log(text);
        return text;
    }
}
