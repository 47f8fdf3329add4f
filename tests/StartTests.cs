/*
 * Plays from a fresh menu, seeded with 3, into a battle: it picks a theme and weapon, aims, fires
 * and expects a bot worm hit.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void MenuLeadsToABattleWhereAShotLands()
	{
		Play.Menu(3);
		Play.Do("press ThemeGreen", "press ThemeOk", "press PanelBack", "wait 0.5", "press NextWeapon0", "press BattleButton", "wait 8",
			"down 640 360", "move 540 360", "up 540 360", "pinch 100", "press FireButton", "wait 0.3", "down 440 437", "wait 0.25", "up 440 437", "wait 1.5");
		Assert.True(Play.Logged("Hit BotWorm0"));
		Assert.Equal(100, Play.Get<Worm>("BotWorm0").currentHP);
	}
}
