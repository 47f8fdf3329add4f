/*
 * One MANUAL level row: progress target plus gold and XP rewards.
 */
using UnityEngine;

public class AchievementLevel
{

	public int progress;
	public int gold;
	public int xp;
}
