/*
 * On Android only, Start schedules three local notifications with IDs 1, 2 and 3 at delay, 2×delay
 * and 3×delay seconds. Each one uses title and a random entry from AppInfo.Instance.notifications.
 * For example, a delay of 3600 schedules them one, two and three hours ahead.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

public class Notifications : MonoBehaviour
{
    public int delay;
    public string title;
    public string[] strings;

    void Start()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            LocalNotification.SendNotification(1, TimeSpan.FromSeconds(delay), title, AppInfo.Instance.notifications[UnityEngine.Random.Range(0, AppInfo.Instance.notifications.Length)]);

            LocalNotification.SendNotification(2, TimeSpan.FromSeconds(delay * 2), title, AppInfo.Instance.notifications[UnityEngine.Random.Range(0, AppInfo.Instance.notifications.Length)]);

            LocalNotification.SendNotification(3, TimeSpan.FromSeconds(delay * 3), title, AppInfo.Instance.notifications[UnityEngine.Random.Range(0, AppInfo.Instance.notifications.Length)]);
        }
    }
}
