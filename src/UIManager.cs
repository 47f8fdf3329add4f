using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The stack of open windows. The last canvas set to front is drawn above the others and is the
/// top window.
/// </summary>
public static class UIManager
{
	static List<Canvas> windows = new List<Canvas>();

	public static void SetToFront(Canvas canvas)
	{
		Remove(canvas, false);
		int order = canvas.sortingOrder;
		foreach (Canvas window in windows)
		{
			order = Mathf.Max(order, window.sortingOrder + 1);
		}
		canvas.sortingOrder = order;
		windows.Add(canvas);
	}

	public static bool isTopWindow(Canvas canvas)
	{
		Remove(null, false);
		return windows.Count > 0 && windows[windows.Count - 1] == canvas;
	}

	/// <summary>
	/// When the last window is out, the pause that opening it set is lifted.
	/// </summary>
	public static void Remove(Canvas canvas)
	{
		Remove(canvas, true);
	}

	static void Remove(Canvas canvas, bool unpause)
	{
		// Windows destroyed without Remove (e.g. by a scene load) are dropped too.
		windows.RemoveAll(window => window == null || window == canvas);
		if (unpause && windows.Count == 0)
		{
			AppInfo.Instance.Pause = false;
		}
	}
}
