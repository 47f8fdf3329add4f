/*
 * Drives the menu scene through the Play helper and checks what the player sees and what is saved.
 * Each test starts from Play.Fresh or Play.Menu, may seed saved values with Save and SaveInt
 * between Fresh and Load, then sends input as Play.Do command strings. It checks active objects,
 * sprite names, label texts and the PlayerPrefs left behind. Loading a scene without Fresh keeps
 * the same prefs folder, which is how reload checks work. Tests share static engine state, so they
 * rely on the assembly's disabled parallelization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The menu scene: progress, theme, panels, arena, team, armory, chests, battle start, labels,
/// reminders, back button and texts.
/// </summary>
public class MenuTests
{
	/// <summary>
	/// Stores a raw JSON string under the game's key prefix so the scene parses it as earlier
	/// progress; tests call it after Play.Fresh and before Play.Load so the scene reads it at
	/// start.
	/// </summary>
	static void Save(string key, string json)
	{
		PlayerPrefs.SetString(GameInfo.path + key, json);
	}

	static void SaveInt(string key, int value)
	{
		PlayerPrefs.SetInt(GameInfo.path + key, value);
	}

	/// <summary>
	/// Inactive objects count as hidden, because Play.Find skips anything not active in the
	/// hierarchy.
	/// </summary>
	static bool Shown(string name)
	{
		return Play.Find(name) != null;
	}

	/// <summary>
	/// Throws a NullReferenceException when no active object has that name, since Play.Find then
	/// returns null.
	/// </summary>
	static string SpriteOf(string name)
	{
		return Play.Get<Image>(name).sprite.name;
	}

	/// <summary>Seconds since the year began, as ChestManager keeps its start time.</summary>
	static float Now()
	{
		// At 02:00 on 2 January this gives 86400 + 7200 = 93600. Late in the year the value passes
		// 2^24 = 16,777,216, where a float steps by 2 seconds, so timer checks allow a second or
		// two.
		return (float)DateTime.Now.Subtract(new DateTime(DateTime.Now.Year, 1, 1)).TotalSeconds;
	}

	[Fact]
	public void ProgressIsSavedAndLoaded()
	{
		Play.Fresh();
		// The folder is kept so that, after the second Fresh moves PlayerPrefs elsewhere, the test
		// can point back at it.
		string saved = Application.persistentDataPath;
		Play.Load("Menu");
		GameInfo.wormLevels.Add(3);
		GameInfo.wormExp.Add(15);
		GameInfo.weaponLevels[4] = 2;
		GameInfo.weaponExp[4] = 9;
		GameInfo.rating = 40;
		GameInfo.winStreak = 2;
		GameInfo.tutorial = false;
		// The reload below expects these edits, so they must be written here.
		GameInfo.SaveAll();

		// Another, fresh save: one worm at level 1 and weapon 0.
		Play.Menu();
		Assert.Equal(new List<int> { 1 }, GameInfo.wormLevels);
		Assert.Equal(new List<int> { 0 }, GameInfo.wormExp);
		Assert.Equal(new Dictionary<int, int> { [0] = 1 }, GameInfo.weaponLevels);
		Assert.Equal(new Dictionary<int, int> { [0] = 0 }, GameInfo.weaponExp);
		Assert.Equal(0, GameInfo.rating);
		Assert.True(GameInfo.tutorial);

		// The first save again, read back from disk.
		Play.Fresh();
		// Restoring the path before Load makes the scene read the first folder; the added worm
		// follows the default one, giving levels [1, 3].
		Application.persistentDataPath = saved;
		Play.Load("Menu");
		Assert.Equal(new List<int> { 1, 3 }, GameInfo.wormLevels);
		Assert.Equal(new List<int> { 0, 15 }, GameInfo.wormExp);
		Assert.Equal(new Dictionary<int, int> { [0] = 1, [4] = 2 }, GameInfo.weaponLevels);
		Assert.Equal(9, GameInfo.weaponExp[4]);
		Assert.Equal(40, GameInfo.rating);
		Assert.Equal(2, GameInfo.winStreak);
		Assert.False(GameInfo.tutorial);
	}

	[Fact]
	public void ThemeIsChosenOnceAndWormsFollowIt()
	{
		Play.Menu();
		Assert.True(Shown("WormThemeChoosingPanel"));
		Play.Do("press ThemeGreen", "press ThemeOk");
		Assert.False(Shown("WormThemeChoosingPanel"));
		Assert.Equal("WormGreen", SpriteOf("WormImage"));

		Play.Load("Menu");
		Assert.False(Shown("WormThemeChoosingPanel"));
		// The green theme is stored as 1 and survives a reload without Fresh.
		Assert.Equal(1, PlayerPrefs.GetInt(GameInfo.path + "theme"));
	}

	[Fact]
	public void PanelsSwitchByButtonsAndSwipes()
	{
		Play.Menu();
		PanelManager panels = Play.Get<PanelManager>("PanelManager");
		// A second tap while the panels move is ignored.
		Play.Do("press PanelForward", "press PanelForward", "wait 0.5");
		Assert.Equal(PanelManager.MenuStates.armory, panels.menuState);
		Transform armory = Play.Find("ArmoryPanel").transform;
		// The active panel rests at x 640, the middle of the 1280 by 720 screen that the other
		// coordinates here use.
		Assert.Equal(640, armory.position.x, 1);
		// Full size in depth too, or its clicks would miss.
		Assert.Equal(new Vector3(1, 1, 1), armory.localScale);
		// The panel one step back waits at x 100.
		Assert.Equal(100, Play.Find("ArenaPanel").transform.position.x, 1);

		// Swiping left moves forward, wrapping from team to arena.
		Play.Do("down 900 360", "move 700 360", "up 700 360", "wait 0.5");
		Assert.Equal(PanelManager.MenuStates.team, panels.menuState);
		Play.Do("down 900 360", "move 700 360", "up 700 360", "wait 0.5");
		Assert.Equal(PanelManager.MenuStates.arena, panels.menuState);
		Play.Do("press PanelBack", "wait 0.5");
		Assert.Equal(PanelManager.MenuStates.team, panels.menuState);
		Assert.Equal(640, Play.Find("TeamPanel").transform.position.x, 1);
		Assert.Equal(new Vector3(1, 1, 1), Play.Find("TeamPanel").transform.localScale);

		// A swipe held past the tween still switches once.
		Play.Do("down 900 360", "move 700 360", "wait 0.7", "up 700 360", "wait 0.5");
		// From team, one forward swipe lands on arena.
		Assert.Equal(PanelManager.MenuStates.arena, panels.menuState);
	}

	[Fact]
	public void LockedArenaBlocksTheBattleButton()
	{
		// The rating unlocks, not the XP.
		Play.Fresh();
		// PlayerXP has no path prefix. At 140 it would pass the 100 needed if experience counted.
		PlayerPrefs.SetInt("PlayerXP", 140);
		SaveInt("rating", 40);
		Play.Load("Menu");
		// ArenaNext moves to arena 1, which rating 40 keeps locked, so the battle press is
		// refused.
		Play.Do("press ArenaNext", "press BattleButton");
		Assert.Equal("Arena1", SpriteOf("ArenaImage"));
		Assert.Equal("You need 100 rating.", Play.Text("RatingLockingText"));
		Assert.False(Shown("SearchingPanel"));

		// Arena 0 needs no rating, so the press starts the opponent search.
		Play.Do("press ArenaPrevious", "press BattleButton");
		Assert.Equal("Arena0", SpriteOf("ArenaImage"));
		Assert.False(Shown("ArenLockingPanel"));
		Assert.True(Shown("SearchingPanel"));
	}

	[Fact]
	public void TeamWormTakesAWeaponAndUpgrades()
	{
		Play.Fresh();
		// At level 1, 20 experience is exactly enough to upgrade. The upgrade test shows 19 is
		// not, and 50 gold is exactly the price.
		Save("wormExp", "[20]");
		PlayerPrefs.SetInt("PlayerGold", 50);
		Play.Load("Menu");
		// With no weapon chosen, the first press picks weapon 0 and saves it as [0].
		Play.Do("press NextWeapon0");
		Assert.Equal("Slingshot", SpriteOf("TeamWeapon0"));
		Assert.Equal("[0]", PlayerPrefs.GetString(GameInfo.path + "chosenWeapons"));
		Assert.True(Shown("WormReady0"));

		Play.Do("press ShowUpgradeWorm0");
		Assert.Equal("Upgrade for 50", Play.Text("UpgradeWormText0"));
		// The upgrade spends all 50 gold. The level 2 bar tops out at 40, so the 20 that made the
		// worm ready no longer does.
		Play.Do("press UpgradeWorm0");
		Assert.Equal("2", Play.Text("WormLevelText"));
		Assert.Equal("0", Play.Text("GoldText"));
		Assert.False(Shown("WormReady0"));
		Assert.Equal(40, Play.Get<Slider>("WormExp0").maxValue);
		Assert.Equal("[2]", PlayerPrefs.GetString(GameInfo.path + "wormLevels"));
	}

	[Fact]
	public void ArmoryShowsOwnedWeaponsAndUpgrades()
	{
		Play.Fresh();
		// Weapon levels are keyed by id as JSON strings: weapons 0 and 3 are owned, and weapon 1
		// is not, so it gets no armory entry.
		Save("weaponLevels", "{\"0\":1,\"3\":1}");
		Save("weaponExp", "{\"0\":20,\"3\":5}");
		PlayerPrefs.SetInt("PlayerGold", 50);
		Play.Load("Menu");
		Assert.True(Shown("ArmoryWeapon3"));
		Assert.False(Shown("ArmoryWeapon1"));
		Assert.Equal(5, Play.Get<Slider>("WeaponExp3").value);
		// 20 experience on weapon 0 reaches its level 1 threshold, as for worms.
		Assert.True(Shown("WeaponReady0"));

		Play.Do("press ShowUpgradeWeapon0");
		Assert.Equal("Upgrade for 50", Play.Text("UpgradeWeaponText0"));
		Play.Do("press UpgradeWeapon0");
		Assert.Equal("2", Play.Text("WeaponLevelText"));
		Assert.Equal("0", Play.Text("GoldText"));
		Assert.Equal(2, GameInfo.weaponLevels[0]);
		// Contains is used because the saved JSON also holds weapon 3.
		Assert.Contains("\"0\":2", PlayerPrefs.GetString(GameInfo.path + "weaponLevels"));
	}

	[Fact]
	public void WinPlacesAChestThatOpensOnATap()
	{
		Play.Fresh();
		// A pending win flag is turned into a chest in the first free slot when the menu loads.
		SaveInt("win", 1);
		Play.Load("Menu");
		Assert.True(Shown("Chest0"));
		Assert.False(Shown("Chest1"));

		Play.Do("press Chest0");
		Assert.True(Shown("ChestTimer0"));
		// The saved start time is a float, good to a second or two.
		Assert.Matches("^(3h 0m|2h 59m)", Play.Text("ChestTimerText0"));
		// The timer image starts full and empties as the three hours pass.
		Assert.Equal(1, Play.Get<Image>("ChestTimer0").fillAmount, 2);
		Assert.Equal("Open faster?", Play.Text("SharingTitle"));
		// Reminders are for Android only.
		Assert.False(Play.Logged("LocalNotification"));

		// The win gave its chest once; the opening chest is kept.
		Play.Load("Menu");
		Assert.False(Shown("Chest1"));
		Assert.True(Shown("ChestTimer0"));
	}

	[Fact]
	public void BattleButtonSearchesThenLoadsTheBattle()
	{
		Play.Menu();
		Play.Do("press BattleButton");
		// The countdown starts at 3; the 5-second wait below covers it and the battle load.
		Assert.Equal("Searching for an opponent… 3...", Play.Text("SearchingOpponentText"));
		Play.Do("wait 5");
		Assert.True(Shown("GameManager"));
		Assert.False(Shown("ArenaPanel"));
		// A fresh team has no weapon chosen, yet one worm fights with weapon 0.
		Assert.Equal("Slingshot", Play.Get<Worm>("PlayerWorm0").weapon.name);
		Assert.False(Shown("PlayerWorm1"));
	}

	[Fact]
	public void LabelsFollowSavedValues()
	{
		Play.Fresh();
		// Gold, like XP, is read from a key without the path prefix.
		PlayerPrefs.SetInt("PlayerGold", 123);
		PlayerPrefs.SetInt("PlayerXP", 140);
		SaveInt("rating", 45);
		Save("wormLevels", "[4]");
		Save("weaponLevels", "{\"0\":3}");
		SaveInt("theme", 1);
		Play.Load("Menu");
		Assert.Equal("123", Play.Text("GoldText"));
		Assert.Equal("45", Play.Text("RatingText"));
		Assert.Equal("4", Play.Text("WormLevelText"));
		Assert.Equal("3", Play.Text("WeaponLevelText"));
		Assert.Equal("WormGreen", SpriteOf("WormImage"));

		// Gold added outside the UI reaches the label after a frame: 123 + 7 = 130.
		AchievementsManager.AddGold(7);
		Play.Do("wait 0.1");
		Assert.Equal("130", Play.Text("GoldText"));
	}

	[Fact]
	public void AndroidSchedulesRemindersAndAChestReminder()
	{
		Play.Fresh();
		// Set after Fresh, because Fresh resets the platform to LinuxPlayer.
		Application.platform = RuntimePlatform.Android;
		SaveInt("win", 1);
		Play.Load("Menu");
		// Three reminders with ids 1 to 3, due at one, two and three hours.
		Assert.True(Play.Logged("LocalNotification 1 in 01:00:00: Your worms are waiting"));
		Assert.True(Play.Logged("LocalNotification 2 in 02:00:00: Your worms are waiting"));
		Assert.True(Play.Logged("LocalNotification 3 in 03:00:00: Your worms are waiting"));

		Play.Do("press Chest0");
		// The chest reminder is due when the three-hour opening ends.
		Assert.True(Play.Logged("in 03:00:00:  | Your box is opened"));
		// A speed-up sends it again, under the same id, at the time now left.
		Play.Do("press FacebookButton");
		// A speed-up halves 10800 s to 5400 s, so the new reminder reads 01:30. The check matches
		// only its 01: prefix.
		Assert.Contains(Debug.logs, line => line.StartsWith("LocalNotification 1 in 01:") && line.EndsWith("Your box is opened"));
	}

	[Fact]
	public void BackButtonQuits()
	{
		Play.Menu();
		Play.Do("key Escape");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void TextsFollowThePlayersLanguage()
	{
		// Restored in finally so that a failed assert does not leave later tests in Russian.
		AppInfo.LANGUAGE language = AppInfo.Instance.DefaultLanguage;
		try
		{
			AppInfo.Instance.DefaultLanguage = AppInfo.LANGUAGE.Russian;
			Play.Menu();
			Play.Do("press ArenaNext");
			Assert.Equal("Нужно 100 рейтинг.", Play.Text("RatingLockingText"));
			// An unknown key comes back unchanged.
			Assert.Equal("No such key", XLocalization.Get("No such key"));

			// No language set reads as English.
			AppInfo.Instance.DefaultLanguage = AppInfo.LANGUAGE.None;
			// Moving away and back rebuilds the locking text under the new setting.
			Play.Do("press ArenaPrevious", "press ArenaNext");
			Assert.Equal("You need 100 rating.", Play.Text("RatingLockingText"));
		}
		finally
		{
			AppInfo.Instance.DefaultLanguage = language;
		}
	}

	[Fact]
	public void TeamWeaponsWrapAndAreNeverShared()
	{
		Play.Fresh();
		Save("wormLevels", "[1,1,1]");
		Save("wormExp", "[0,0,0]");
		Save("weaponLevels", "{\"0\":1,\"1\":1,\"2\":1}");
		Play.Load("Menu");
		// Each worm takes the first weapon no other worm holds: 0, 1 and 2.
		Play.Do("press NextWeapon0", "press NextWeapon1", "press NextWeapon2");
		Assert.Equal(new List<int> { 0, 1, 2 }, TeamPanel.Instance.chosenWeapons);

		// Past the last owned weapon comes the empty slot, then the first free weapon.
		Play.Do("press NextWeapon2");
		// The empty slot comes after the last owned weapon and is recorded as 5 in chosenWeapons.
		Assert.Equal("NoWeapon", SpriteOf("TeamWeapon2"));
		Play.Do("press NextWeapon2");
		// Weapons 0 and 1 are held, so the only free one is 2, the rifle.
		Assert.Equal("Rifle", SpriteOf("TeamWeapon2"));
		// Back from weapon 0 wraps to the empty slot, which two worms may share.
		Play.Do("press NextWeapon2", "press PreviousWeapon0");
		// Worm 2 goes back to the empty slot, and worm 0 wraps back from weapon 0 to it too.
		Assert.Equal(new List<int> { 5, 1, 5 }, TeamPanel.Instance.chosenWeapons);
		// Back again: 2, then 0, skipping 1 that worm 1 holds.
		Play.Do("press PreviousWeapon0", "press PreviousWeapon0");
		Assert.Equal("[0,1,5]", PlayerPrefs.GetString(GameInfo.path + "chosenWeapons"));
	}

	[Fact]
	public void UpgradeNeedsEnoughExpAndGold()
	{
		Play.Fresh();
		Save("wormLevels", "[1,1]");
		// Worm 0 is one experience short of 20, and worm 1 has enough. With 49 gold, one short of
		// 50, every upgrade here must fail.
		Save("wormExp", "[19,20]");
		Save("weaponExp", "{\"0\":20}");
		PlayerPrefs.SetInt("PlayerGold", 49);
		Play.Load("Menu");
		Play.Do("press ShowUpgradeWorm0");
		// The upgrade offer is not even shown without enough experience.
		Assert.False(Shown("UpgradeWormImage0"));

		Play.Do("press ShowUpgradeWorm1", "press UpgradeWorm1", "press ShowUpgradeWeapon0", "press UpgradeWeapon0");
		Assert.Equal(new List<int> { 1, 1 }, GameInfo.wormLevels);
		Assert.Equal(new List<int> { 19, 20 }, GameInfo.wormExp);
		Assert.Equal(1, GameInfo.weaponLevels[0]);
		Assert.Equal(20, GameInfo.weaponExp[0]);
		// Nothing was spent and nothing changed level.
		Assert.Equal("49", Play.Text("GoldText"));
	}

	[Fact]
	public void OneChestOpensAtATimeAndTheSpeedUpHalvesItsTime()
	{
		Play.Fresh();
		// Stage 1 is a closed chest waiting in its slot.
		SaveInt("chestStage0", 1);
		SaveInt("chestStage1", 1);
		Play.Load("Menu");
		// The second tap is ignored while chest 0 is opening.
		Play.Do("press Chest0", "press Chest1");
		Assert.True(Shown("ChestTimer0"));
		Assert.False(Shown("ChestTimer1"));

		Play.Do("press TwitterButton");
		// The speed-up halves 10800 s to 5400 s. The range allows for elapsed time and float
		// rounding.
		Assert.InRange(ChestManager.remainingTimeToOpen, 5390, 5410);
		// The shorter time is saved.
		Play.Load("Menu");
		Assert.InRange(ChestManager.remainingTimeToOpen, 5390, 5410);
		// Half the time left shows as half a timer.
		Assert.Equal(0.5, Play.Get<Image>("ChestTimer0").fillAmount, 2);
	}

	[Fact]
	public void ReadyChestsGrantRewardsAndFreeTheirSlots()
	{
		// Seed 10 decides the rewards: a worm from slot 0 and a weapon from slot 1.
		Play.Fresh(10);
		// Slot 0 started opening over three hours ago; slot 1 is ready.
		SaveInt("chestStage0", 2);
		SaveInt("chestStage1", 3);
		SaveInt("OpeningChestID", 0);
		// Stage 2 is opening and stage 3 is ready. 11000 s is past the 10800 s opening, so slot 0
		// is ready at load.
		PlayerPrefs.SetFloat(GameInfo.path + "startOpeningTime", Now() - 11000);
		Play.Load("Menu");
		Assert.True(Shown("ChestOpened0"));

		Play.Do("press ChestOpened0");
		Assert.Equal("You gain 1 worm.", Play.Text("RewardText"));
		Assert.True(Shown("Worm1"));
		Assert.False(Shown("ChestOpened0"));
		// The claimed slot is emptied to stage 0.
		Assert.Equal(0, PlayerPrefs.GetInt(GameInfo.path + "chestStage0"));

		// The pause lets the reward window settle before its back button is pressed.
		Play.Do("wait 0.5", "press RewardBack", "press ChestOpened1");
		Assert.Equal("You gain 1 weapon.", Play.Text("RewardText"));
		// A fresh save owns only weapon 0, so the highest key is the weapon just gained.
		int weapon = GameInfo.weaponLevels.Keys.Max();
		Assert.True(Shown("ArmoryWeapon" + weapon));
		Assert.Equal(0, PlayerPrefs.GetInt(GameInfo.path + "chestStage1"));
		// The new worm can take the new weapon.
		Play.Do("press RewardBack", "press NextWeapon1", "press NextWeapon1");
		Assert.Equal(weapon, TeamPanel.Instance.chosenWeapons[1]);

		// A start at 23:00 on 31 December was saved as last year's time of year.
		DateTime newYear = new DateTime(DateTime.Now.Year, 1, 1);
		SaveInt("chestStage0", 2);
		SaveInt("OpeningChestID", 0);
		// This is last year's 1 January up to 23:00 on 31 December, for example 364 days 23 hours
		// = 31,532,400 s in a non-leap year.
		PlayerPrefs.SetFloat(GameInfo.path + "startOpeningTime", (float)newYear.AddHours(-1).Subtract(newYear.AddYears(-1)).TotalSeconds);
		Play.Load("Menu");
		// One hour passed before the new year plus Now() after it, so 10800 − 3600 − Now() = 7200
		// − Now() is left, within ten seconds.
		Assert.InRange(ChestManager.remainingTimeToOpen, 7190 - Now(), 7210 - Now());
	}

	[Fact]
	public void FullChestSlotsTakeNoMore()
	{
		Play.Fresh();
		// Stages 3, 1 and 3 fill all three slots, so the win has nowhere to go.
		SaveInt("chestStage0", 3);
		SaveInt("chestStage1", 1);
		SaveInt("chestStage2", 3);
		SaveInt("win", 1);
		Play.Load("Menu");
		Assert.True(Shown("ChestOpened0"));
		Assert.True(Shown("Chest1"));
		Assert.True(Shown("ChestOpened2"));
		Assert.Equal(3, PlayerPrefs.GetInt(GameInfo.path + "chestStage2"));
		// The win flag is cleared anyway and does not wait for a slot.
		Assert.Equal(0, PlayerPrefs.GetInt(GameInfo.path + "win"));
	}

	[Fact]
	public void BattleTakesTheArenaAndChosenWeaponsSkippingEmptySlots()
	{
		Play.Fresh();
		// Rating 100 meets arena 1's need, and the menu opens at the highest arena allowed.
		SaveInt("rating", 100);
		Save("wormLevels", "[1,1,1]");
		Save("wormExp", "[0,0,0]");
		Save("weaponLevels", "{\"0\":1,\"1\":1,\"2\":1}");
		// Worm 0's empty slot 5 is skipped. Weapon 2 (the rifle) goes to the first battle worm and
		// weapon 1 (the bow) to the second, with no third worm.
		Save("chosenWeapons", "[5,2,1]");
		Play.Load("Menu");
		// Enough rating opens the menu at the higher arena, unlocked.
		Assert.Equal("Arena1", SpriteOf("ArenaImage"));
		Assert.False(Shown("ArenLockingPanel"));

		Play.Do("press BattleButton", "wait 5");
		Assert.True(Shown("Arena1"));
		Assert.False(Shown("Arena0"));
		Assert.Equal("Rifle", Play.Get<Worm>("PlayerWorm0").weapon.name);
		Assert.Equal("Bow", Play.Get<Worm>("PlayerWorm1").weapon.name);
		Assert.False(Shown("PlayerWorm2"));
	}
}
