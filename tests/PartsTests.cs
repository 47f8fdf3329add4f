/*
 * Tests the profile and achievement windows, the on-screen overlay, XML and JSON saving, the email
 * check, sprite alignment, the sound slider and notification layouts, all through Play. TempData
 * copies the shipped Resources folder into a new temp folder, so a test can point
 * Application.dataPath there and write files; every caller restores dataPath in finally. Shown
 * gathers the active notifications for counting and layout checks. Tests that reach singletons or
 * events by reflection clear them so later loads start over.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PartsTests
{
	/// <summary>A temp copy of the shipped Resources/ for code that writes there; dataPath must be restored.</summary>
	static string TempData()
	{
		// A new GUID folder on each call keeps the copies apart, so File.Copy never meets an
		// existing file.
		string dir = Path.Combine(Path.GetTempPath(), "worms-tests", Guid.NewGuid().ToString());
		string shipped = AppContext.BaseDirectory;
		foreach (string file in Directory.GetFiles(Path.Combine(shipped, "Resources"), "*", SearchOption.AllDirectories))
		{
			// The path relative to the base directory keeps Resources/... under dir, so dir can be
			// used as dataPath.
			string copy = Path.Combine(dir, Path.GetRelativePath(shipped, file));
			Directory.CreateDirectory(Path.GetDirectoryName(copy));
			File.Copy(file, copy);
		}
		return dir;
	}

	static List<UINotification> Shown()
	{
		// Where(n => n) uses Unity's object-to-bool conversion to drop objects without the
		// component. Order follows Engine.Objects.
		return Engine.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<UINotification>()).Where(n => n).ToList();
	}

	// Job 9
	[Fact]
	public void OverlayProgressUnlocksAndTheProfileClaimsTheReward()
	{
		Play.Menu();
		// The overlay's first row (Winner) spans GUI y 50-80, counted from the top.
		Play.Do("down 100 655", "up 100 655", "press Notification");
		Assert.Equal("2", Play.Text("PlayerLevel"));
		Play.Do("press ClaimReward");
		Assert.Equal("50", Play.Text("PlayerGold"));
		// After the claim, the description shows the next level's goal of 10 wins.
		Assert.Equal("Win battles: 10.", Play.Text("AchievementDescription"));
	}

	[Fact]
	public void OverlayAddsXPAndGoldAndALevelUpOpensTheProfile()
	{
		Play.Menu();
		// The overlay's XP button (GUI y 0-50) and gold button (GUI y 50-100) at the right; 10000 XP is level 11.
		Play.Do("down 1100 700", "up 1100 700", "down 1100 650", "up 1100 650");
		// Going from level 1 to 11 makes ten level-up notifications.
		Assert.Equal(10, Shown().Count);
		Play.Do("press Notification#9");
		Assert.Equal("11", Play.Text("PlayerLevel"));
		Assert.Equal("10000", Play.Text("PlayerGold"));
	}

	[Fact]
	public void EscapeClosesOnlyTheTopWindow()
	{
		Play.Menu();
		// The share window opens over the profile, and Escape closes only the share window.
		Play.Do("press ProfileButton", "press ShareButton", "key Escape");
		Assert.NotNull(Play.Find("ProfileWindowHorizontal"));
		Play.Do("press SharingClose", "key Escape");
		Assert.Null(Play.Find("ProfileWindowHorizontal"));
		// The profile pauses time, and closing it restores a time scale of 1.
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void ProfileOpensShopShareAndLeaderboard()
	{
		Play.Menu();
		Play.Do("press ProfileButton", "press ShopButton");
		Assert.NotNull(Play.Find("ShopWindow"));
		Play.Do("press ShopClose", "press ShareButton", "press TwitterButton");
		// The share posts the player's XP, which is 0 on a fresh save, and the post shows up in
		// the log.
		Assert.True(Play.Logged("PostTweet: I got 0 experience points"));
		Play.Do("press LeaderboardButton", "press LeaderboardShare");
		Assert.Equal("Your score 0", Play.Text("SharingTitle"));
		// The leaderboard's achievements button brings the profile above it.
		Play.Do("press SharingClose", "press LeaderboardAchievements");
		Assert.NotNull(Play.Find("ProfileWindowHorizontal"));
		Play.Do("press ProfileClose", "key Escape");
		// After the profile is closed, Escape closes the leaderboard panel as well.
		Assert.Null(Play.Find("MultiplayerPanel"));
		Assert.Equal(1, Time.timeScale);
	}

	// Job 22
	[Fact]
	public void AchievementUnlocksOncePerLevelAndGivesItsXP()
	{
		Play.Menu();
		AchievementsManager.AddProgress("3", 1);
		// Progress past the goal of an unlocked achievement is ignored, so its 100 XP is given
		// once.
		AchievementsManager.AddProgress("3", 1);
		Assert.Equal(1, AchievementsManager.GetAchievementByID("3").CurrentProgress);
		Assert.Equal(100, AchievementsManager.CurrentXP);
		// The unlock and one level-up.
		Assert.Equal(2, Shown().Count);
		AchievementsManager.AddProgress("none", 1);
		// An unknown id is only logged.
		Assert.True(Play.Logged("Achievement with given id not found."));
	}

	[Fact]
	public void BigXPGainSkipsLevelsAndStopsAtTheLast()
	{
		Play.Fresh();
		AchievementsManager.LoadAchievements();
		var levels = new List<int>();
		AchievementsManager.OnLevelUp += levels.Add;
		// 950 XP passes three level thresholds in one call, and each raises OnLevelUp.
		AchievementsManager.AddXP(950);
		Assert.Equal(new[] { 1, 2, 3 }, levels);
		Assert.Equal(1600, AchievementsManager.XPToNextLevel);
		// The huge gain stops at level 98, and XP is clamped to that level's threshold; the later
		// 5 XP adds nothing.
		AchievementsManager.AddXP(2000000);
		AchievementsManager.AddXP(5);
		Assert.Equal(98, AchievementsManager.CurrentLvl);
		Assert.Equal(98, levels.Count);
		Assert.Equal(AchievementsManager.PlayerLevels[98], AchievementsManager.CurrentXP);
	}

	[Fact]
	public void RemoveGoldTakesNothingWhenShort()
	{
		Play.Fresh();
		AchievementsManager.AddGold(100);
		AchievementsManager.RemoveGold(150);
		Assert.Equal(100, AchievementsManager.CurrentGold);
		AchievementsManager.RemoveGold(100);
		Assert.Equal(0, AchievementsManager.CurrentGold);
	}

	[Fact]
	public void ClaimedRewardsMoveRepeatedAchievementsOn()
	{
		Play.Menu();
		foreach (string id in new[] { "1", "2", "3" })
			AchievementsManager.AddProgress(id, 1);
		// One claim per unlocked achievement, together worth 200 gold.
		Play.Do("press ProfileButton", "press ClaimReward", "press ClaimReward", "press ClaimReward");
		Assert.Equal("200", Play.Text("PlayerGold"));
		Assert.Null(Play.Find("ClaimReward"));
		// Winner (MANUAL) and Hot streak (FUNCTION) are locked again at their next level; Squad stays claimed.
		Achievement winner = AchievementsManager.GetAchievementByID("1"), streak = AchievementsManager.GetAchievementByID("2");
		Assert.Equal(10, winner.MaxProgress);
		Assert.Equal(4, streak.MaxProgress);
		Assert.True(AchievementsManager.GetAchievementByID("3").rewardReceived);
		// The next level unlocks again and gives its own XP.
		int xp = AchievementsManager.CurrentXP;
		AchievementsManager.AddProgress("1", 9);
		Assert.True(winner.Unlocked);
		// The second level of Winner gives 300 XP.
		Assert.Equal(xp + 300, AchievementsManager.CurrentXP);
	}

	[Fact]
	public void LastManualLevelStaysClaimedAndTheXPBarFillsTheGap()
	{
		Play.Menu();
		Achievement winner = AchievementsManager.GetAchievementByID("1");
		// Running totals 1, 10 and 50 reach each level's goal in turn, with a claim after each.
		foreach (int progress in new[] { 1, 9, 40 })
		{
			AchievementsManager.AddProgress("1", progress);
			Play.Do("press ProfileButton", "press ClaimReward", "press ProfileClose");
		}
		// Level index 2 is the last, so Winner stays claimed there.
		Assert.Equal(2, winner.currentLevel);
		Assert.True(winner.rewardReceived);
		Assert.Equal(1250, AchievementsManager.CurrentGold);
		// 1400 XP is level 4 (from 900 to 1600).
		Play.Do("press ProfileButton");
		Assert.Null(Play.Find("ClaimReward"));
		// (1400 − 900) / (1600 − 900) = 500 / 700 ≈ 0.714.
		Assert.Equal(500f / 700, Play.Get<Image>("PlayerXP").fillAmount, 3);
		// At the last level there is no gap left: the bar is full.
		Play.Do("press ProfileClose");
		AchievementsManager.AddXP(1000000);
		Play.Do("press ProfileButton");
		Assert.Equal(1, Play.Get<Image>("PlayerXP").fillAmount);
	}

	[Fact]
	public void SaveWritesTheXmlBack()
	{
		Play.Fresh();
		// The shipped file is read first so that the check below can show it was left alone.
		string shipped = File.ReadAllText(Path.Combine(Application.dataPath, "Resources", "xml", "ach.xml"));
		try
		{
			AchievementsManager.LoadAchievements();
			// A blank eighth achievement is added, and it survives the reload.
			AchievementsManager.AddAchievement();
			AchievementsManager.achs[0].achLevels[2].gold = 1500;
			// Changing this factor changes the level table, so PlayerLevels[2] reads 200 after the
			// reload.
			AchievementsManager.levelsInfo.levelAMod = 50;
			AchievementsManager.Save();
			AchievementsManager.LoadAchievements();
			Assert.Equal(8, AchievementsManager.achs.Count);
			Assert.Equal(1500, AchievementsManager.achs[0].achLevels[2].gold);
			Assert.Equal(Achievement.CalculatingMethod.FUNCTION, AchievementsManager.achs[1].calculatingMethod);
			Assert.Equal(200, AchievementsManager.PlayerLevels[2]);
			// Saved beside the progress; what ships stays as it is.
			Assert.Equal(shipped, File.ReadAllText(Path.Combine(Application.dataPath, "Resources", "xml", "ach.xml")));
		}
		finally
		{
			// A new prefs folder and a reload leave later tests with the shipped achievements.
			Play.Fresh();
			AchievementsManager.LoadAchievements();
		}
	}

	// Job 23
	[Fact]
	public void IsValidEmailAcceptsOnlyWellFormedAddresses()
	{
		var regex = new RegexUtilities();
		Assert.True(regex.IsValidEmail("david.jones@proseware.com"));
		// Accepted with a non-ASCII top-level domain, which goes through IdnMapping.
		Assert.True(regex.IsValidEmail("js@contoso.中国"));
		Assert.False(regex.IsValidEmail(""));
		Assert.False(regex.IsValidEmail(null));
		// Consecutive dots in the local part are rejected.
		Assert.False(regex.IsValidEmail("j..s@proseware.com"));
		// A domain IdnMapping rejects (a label over 63 characters); the next address is judged afresh.
		Assert.False(regex.IsValidEmail("js@" + new string('a', 64) + ".com"));
		// An IP literal in brackets counts as a domain.
		Assert.True(regex.IsValidEmail("j_9@[129.126.118.1]"));
	}

	// Job 24
	[Fact]
	public void JSONSerialiserSavesAndLoadsThroughResources()
	{
		// A built player has no Resources/ folder to write to: saves go to persistentDataPath.
		Play.Fresh();
		string shipped = Application.dataPath;
		// Pointing dataPath at a folder with no Resources folder sends saves to
		// persistentDataPath.
		Application.dataPath = Path.Combine(Application.persistentDataPath, "player");
		try
		{
			new JSONSerialiser("scores").Save(new Dictionary<string, object> { { "name", "Bob" }, { "rating", 120 } });
			var loaded = new JSONSerialiser("scores").Load<Dictionary<string, object>>();
			Assert.Equal("Bob", loaded["name"]);
			// JSON numbers come back as long, so 120L.
			Assert.Equal(120L, loaded["rating"]);
			// A missing file gives an empty list, not null.
			Assert.Empty(new JSONSerialiser("missing").Load<List<object>>());
		}
		finally
		{
			Application.dataPath = shipped;
		}
		// What was never saved is read from Resources.
		Assert.Equal("English", new JSONSerialiser("AppInfo").Load<Dictionary<string, object>>()["DefaultLanguage"]);
	}

	// Job 25
	[Fact]
	public void MenuSliderDragSetsTheSoundVolume()
	{
		Play.Menu();
		SpriteRenderer back = Play.Get<SpriteRenderer>("SoundSlider"), fill = Play.Get<SpriteRenderer>("SoundSliderFill");
		// Aligned at the bottom centre, 20 pixels up.
		Assert.Equal(640, Camera.main.WorldToScreenPoint(back.transform.position).x, 1);
		// The slider's lower edge is 20 pixels above the screen bottom.
		Assert.Equal(20, Camera.main.WorldToScreenPoint(back.bounds.min).y, 1);
		// Dragging left of the track clamps the volume near 0, and the fill shrinks to the track's
		// left edge.
		Play.Do("down 640 43", "move 500 43");
		Assert.True(AppInfo.Instance.SoundVolume < 0.05f);
		Assert.Equal(back.bounds.min.x, fill.bounds.min.x, 3);
		// Dragging past the right end clamps the volume to 1, and the fill reaches the track's
		// right edge.
		Play.Do("move 800 43", "up 800 43");
		Assert.Equal(1, AppInfo.Instance.SoundVolume);
		Assert.Equal(back.bounds.max.x, fill.bounds.max.x, 3);
	}

	[Fact]
	public void AlignmentPutsASpriteAgainstTheView()
	{
		Play.Menu();
		var go = new GameObject("Aligned", typeof(SpriteRenderer));
		SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
		sprite.sprite = Resources.Load<Sprite>("blank");
		MUIComponent ui = go.AddComponent<MUIComponent>();
		// Padding (12, 8) design pixels, 1:1 with screen pixels here.
		Vector3 low = Camera.main.ScreenToWorldPoint(new Vector3(12, 8)), mid = Camera.main.ScreenToWorldPoint(new Vector3(652, 368)), high = Camera.main.ScreenToWorldPoint(new Vector3(1292, 728));
		foreach (MUIComponent.AligmentType type in Enum.GetValues(typeof(MUIComponent.AligmentType)))
		{
			// The position is reset each time, so an axis with no anchor must keep its centre at 3
			// or 2.
			go.transform.position = new Vector3(3, 2, 0);
			ui.setAligment(type, new Vector2(12, 8));
			Bounds b = sprite.bounds;
			string[] parts = type.ToString().Split('_');
			float dx = parts.Contains("LEFT") ? b.min.x - low.x : parts.Contains("RIGHT") ? b.max.x - high.x : parts.Contains("CENTER") ? b.center.x - mid.x : b.center.x - 3;
			float dy = parts.Contains("BOTTOM") ? b.min.y - low.y : parts.Contains("TOP") ? b.max.y - high.y : parts.Contains("CENTER") ? b.center.y - mid.y : b.center.y - 2;
			Assert.True(Math.Abs(dx) < 0.001f && Math.Abs(dy) < 0.001f, type + " is off by " + dx + ", " + dy);
		}
	}

	[Fact]
	public void BackdropCoversTheView()
	{
		Play.Menu();
		Rect view = MApplication.instance.worldViewArea;
		Bounds b = Play.Get<SpriteRenderer>("Backdrop").bounds;
		Assert.Equal(view.center.x, b.center.x, 3);
		Assert.Equal(view.center.y, b.center.y, 3);
		// A small tolerance absorbs float rounding in the bounds.
		Assert.True(b.size.x >= view.width - 0.001f && b.size.y >= view.height - 0.001f);
		// Covered without more crop than needed: one side fits exactly.
		Assert.Equal(0, Math.Min(b.size.x - view.width, b.size.y - view.height), 3);
	}

	// Job 26
	[Fact]
	public void PlayerNameTypedInTheProfileIsKept()
	{
		Play.Menu();
		Play.Do("press ProfileButton");
		// Opening the profile pauses time.
		Assert.Equal(0, Time.timeScale);
		Play.Do("type PlayerName Worm King", "press ProfileClose");
		Assert.Equal(1, Time.timeScale);
		// Read the prefs back from disk.
		Application.persistentDataPath = Application.persistentDataPath;
		Play.Do("press ProfileButton");
		Assert.Equal("Worm King", Play.Get<InputField>("PlayerName").text);
	}

	[Fact]
	public void TwitterSettingsLoadFromResources()
	{
		// The cached instance is cleared by reflection so that the next read of Instance loads the
		// file again.
		FieldInfo cached = typeof(TwitterSettings).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic);
		PropertyInfo instance = typeof(TwitterSettings).GetProperty("Instance", BindingFlags.Static | BindingFlags.NonPublic);
		string shipped = Application.dataPath;
		Application.dataPath = TempData();
		string file = Path.Combine(Application.dataPath, "Resources", "TwitterSettings.json");
		try
		{
			File.WriteAllText(file, "{ \"CONSUMER_KEY\": \"key\", \"CONSUMER_SECRET\": \"secret\" }");
			cached.SetValue(null, null);
			Assert.Equal("key", ((TwitterSettings)instance.GetValue(null)).CONSUMER_KEY);
			// Without the file, blank settings.
			File.Delete(file);
			cached.SetValue(null, null);
			// Without the file, the settings come back with empty strings.
			Assert.Equal("", ((TwitterSettings)instance.GetValue(null)).CONSUMER_SECRET);
		}
		finally
		{
			Application.dataPath = shipped;
			// Cleared again so that later tests load the shipped settings.
			cached.SetValue(null, null);
		}
	}

	// Job 27
	[Fact]
	public void NotificationDebugShowsSixLayoutsAndOpensTheShop()
	{
		Play.Menu();
		foreach (string layout in new[] { "TopSmall", "TopBig", "MiddleSmall", "MiddleBig", "BottomSmall", "BottomBig" })
			Play.Do("press Debug" + layout);
		// The wait lets every notification finish moving in.
		Play.Do("wait 5");
		List<UINotification> shown = Shown();
		Assert.Equal(6, shown.Count);
		for (int i = 0; i < 6; i++)
		{
			var rect = (RectTransform)shown[i].transform;
			float h = rect.sizeDelta.y, y = rect.position.y;
			// Small and big layouts alternate, 72 and 180 pixels high.
			Assert.Equal(i % 2 == 0 ? 72 : 180, h, 1);
			// Against the top edge, centred, against the bottom edge.
			Assert.Equal(new[] { 720f, 360, 0 }[i / 2], new[] { y + h / 2, y, y - h / 2 }[i / 2], 1);
		}
		Play.Do("press DebugOpenShop");
		Assert.NotNull(Play.Find("ShopWindow"));
	}
}
