// Stand-in for Android local notifications: logs each notification it would schedule (id, delay,
// title, text); schedules and shows nothing.
using System;
using UnityEngine;

public static class LocalNotification
{
	public static void SendNotification(int id, TimeSpan delay, string title, string message)
	{
		Debug.Log("LocalNotification " + id + " in " + delay + ": " + title + " | " + message);
	}
}
