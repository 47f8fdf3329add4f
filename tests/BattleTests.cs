using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BattleTests
{
	/// <summary>
	/// A fresh save, theme chosen, one worm per weapon given (none: the one starting worm).
	/// </summary>
	static void Save(int seed, bool tutorial, params int[] weapons)
	{
		Play.Fresh(seed);
		GameInfo.path = "ClashOfWorms";
		PlayerPrefs.SetInt(GameInfo.path + "themeChosen", 1);
		PlayerPrefs.SetInt(GameInfo.path + "tutorial", tutorial ? 1 : 0);
		if (weapons.Length == 0)
			return;
		int[] owned = weapons.Union(new[] { 0 }).ToArray();
		PlayerPrefs.SetString(GameInfo.path + "wormLevels", "[" + string.Join(",", weapons.Select(w => 1)) + "]");
		PlayerPrefs.SetString(GameInfo.path + "wormExp", "[" + string.Join(",", weapons.Select(w => 0)) + "]");
		PlayerPrefs.SetString(GameInfo.path + "weaponLevels", "{" + string.Join(",", owned.Select(w => "\"" + w + "\":1")) + "}");
		PlayerPrefs.SetString(GameInfo.path + "weaponExp", "{" + string.Join(",", owned.Select(w => "\"" + w + "\":0")) + "}");
		PlayerPrefs.SetString(GameInfo.path + "chosenWeapons", "[" + string.Join(",", weapons) + "]");
	}

	/// <summary>From the menu into the battle, past its preparing time.</summary>
	static void Fight(params string[] before)
	{
		Play.Load("Menu");
		Play.Do(before);
		Play.Do("press BattleButton", "wait 8");
	}

	static void Battle(int seed, params int[] weapons)
	{
		Save(seed, false, weapons);
		Fight();
	}

	/// <summary>Runs frames until done, at most a minute of game time.</summary>
	static void Until(Func<bool> done)
	{
		for (int i = 0; i < 3600 && !done(); i++)
			Engine.Frame();
	}

	static bool Flying()
	{
		return Engine.Objects.Any(g => g.GetComponent<Bullet>());
	}

	static GameManager Game
	{
		get { return GameManager.Instance; }
	}

	static Worm Worm(string name)
	{
		return Play.Get<Worm>(name);
	}

	// Seed 3: the player's worm at x 5 starts, the bot's at x -5; this shot hits it.
	static readonly string[] hit = { "press FireButton", "wait 0.3", "down 440 450", "wait 0.25", "up 440 450" };

	[Fact]
	public void SetupShowsTheChosenArenaNamesAndArrow()
	{
		// The menu offers the last arena the rating reaches.
		Save(1, false);
		PlayerPrefs.SetInt(GameInfo.path + "rating", 100);
		// A name is shown as typed, braces too.
		Fight("press ProfileButton", "type PlayerName Bob {1}", "press ProfileClose");
		Assert.NotNull(Play.Find("Arena1"));
		Assert.Null(Play.Find("Arena0"));
		Assert.StartsWith("Bob {1} rating 100", Play.Text("YourNameText"));
		Assert.EndsWith("vs", Play.Text("YourNameText"));
		Assert.Matches(@"^\w.* rating \d+\.$", Play.Text("OpponentNameText"));
		PointerArrow arrow = Engine.Objects.Select(g => g.GetComponent<PointerArrow>()).Single(a => a);
		Assert.Same(GameManager.wormTurn.transform, arrow.target);
		Assert.Equal(1, Game.teamBot.Count);
	}

	[Fact]
	public void TeamsMatchTheLoadoutOnOppositeSides()
	{
		Battle(2, 1, 2, 4);
		Assert.Equal(new[] { "Bow", "Rifle", "GrenadeLauncher" }, Game.teamPlayer.Select(w => w.GetComponent<Worm>().weapon.name));
		Assert.Equal(3, Game.teamBot.Select(w => w.GetComponent<Worm>().weapon).Distinct().Count());
		Assert.Null(Play.Find("PlayerWorm3"));
		Assert.Null(Play.Find("BotWorm3"));
		float side = Mathf.Sign(Game.teamPlayer[0].transform.position.x);
		Assert.All(Game.teamPlayer, w => Assert.Equal(side, Mathf.Sign(w.transform.position.x)));
		Assert.All(Game.teamBot, w => Assert.Equal(-side, Mathf.Sign(w.transform.position.x)));
		Assert.Equal(6, Game.teamPlayer.Concat(Game.teamBot).Select(w => w.transform.position.x).Distinct().Count());
	}

	[Fact]
	public void TimedOutTurnPassesToTheBotWithNewWind()
	{
		Battle(1);
		// Timed from maxTurnTime once ready, not from the preparing time.
		Assert.InRange(Game.turnTime, 25, 30);
		Assert.Equal(GameManager.Owner.player, GameManager.turnOwner);
		Game.turnTime = 0.5f;
		Play.Do("wait 1.6");
		Assert.Equal(GameManager.Owner.bot, GameManager.turnOwner);
		Assert.Same(Play.Find("BotWorm0"), GameManager.wormTurn);
		Assert.EndsWith(" 2. Opponent's turn.", Play.Text("TurnText"));
		float wind = Game.windArea.forceMagnitude;
		Assert.NotEqual(0, wind);
		Assert.Equal(Math.Abs(wind) / 3, Play.Get<Image>(wind < 0 ? "WindLeft" : "WindRight").fillAmount, 3);
	}

	[Fact]
	public void NextTurnOfASideTakesItsNextWorm()
	{
		Battle(3, 0, 1);
		GameObject first = GameManager.wormTurn;
		Assert.Equal(GameManager.Owner.player, GameManager.turnOwner);
		Game.turnTime = 0;
		Until(() => Game.turnNumber == 3);
		Assert.Equal(GameManager.Owner.player, GameManager.turnOwner);
		Assert.Contains(GameManager.wormTurn, Game.teamPlayer);
		Assert.NotSame(first, GameManager.wormTurn);
	}

	[Fact]
	public void PlayerShotFiresTowardThePointer()
	{
		Battle(1);
		Worm worm = Worm("PlayerWorm0");
		Play.Do("press FireButton", "wait 0.3");
		Assert.NotNull(Play.Find("FireButtonOn"));
		// Up and to the left of the worm, which faces right.
		Play.Do("down 440 450", "wait 0.25");
		Assert.InRange(Play.Get<Image>("ForceImage").fillAmount, 0.1f, 0.2f);
		Assert.True(worm.transform.localScale.x < 0);
		Play.Do("up 440 450");
		GameObject bullet = Play.Find("SlingshotBullet");
		Assert.Contains("slingshotFire", AudioSource.played);
		Assert.True(bullet.GetComponent<Rigidbody2D>().velocity.x < 0);
		Assert.Same(bullet.transform, Camera.main.GetComponent<SmoothFollow>().target);
		Assert.Null(Play.Find("TimerText"));
	}

	[Fact]
	public void FullChargeIsCappedAndTheBulletTrackedOffScreen()
	{
		Battle(1);
		Play.Do("press FireButton", "wait 0.3", "down 900 700", "wait 2");
		Assert.Equal(1, Worm("PlayerWorm0").force);
		Play.Do("up 900 700");
		Until(() => Play.Find("BulletDirection"));
		Play.Do("wait 0.1");
		Assert.Equal("BulletSlingshot", Play.Get<SpriteRenderer>("BulletIcon").sprite.name);
	}

	[Fact]
	public void BulletHitDamagesTheWorm()
	{
		Battle(3);
		Play.Do(hit);
		Until(() => Play.Find("DamageText"));
		Play.Do("wait 0.1");
		// The number starts opaque and fades out.
		Assert.InRange(Play.Get<Text>("DamageText").color.a, 0.8f, 1);
		Assert.Equal(100, Worm("BotWorm0").currentHP);
		Assert.Equal("-20", Play.Text("DamageText"));
		Assert.Equal(100, Play.Get<Slider>("BotWorm0HP").value);
		Assert.Contains("ouch1", AudioSource.played);
	}

	[Fact]
	public void ExplosivesDamageWormsInRange()
	{
		Battle(3, 3);
		Play.Do(hit);
		Play.Do("wait 1.5");
		Assert.Equal(new[] { "rocketFire", "explosion" }, AudioSource.played.Take(2));
		// A direct hit takes most of the rocket's 35.
		Assert.InRange(Worm("BotWorm0").currentHP, 85, 99);

		// A blast whose circle touches the worm's box, its centre out of range, leaves it be.
		Battle(3, 4);
		Worm worm = Worm("PlayerWorm0");
		Vector3 at = worm.transform.position;
		GameObject blast = (GameObject)UnityEngine.Object.Instantiate(worm.deathExplosion, at + new Vector3(2.2f, 0, 0), Quaternion.identity);
		blast.GetComponent<Explosion>().damage = 20;
		Play.Do("wait 0.5");
		Assert.Equal(120, worm.currentHP);
		Assert.Equal(at.x, worm.transform.position.x, 3);

		// A grenade dropped by the worm's side goes off on its timer.
		Play.Do("press FireButton", "wait 0.3", "down 700 300", "up 700 300", "wait 0.5");
		Assert.Equal("2.5s", Play.Text("GrenadeTimer"));
		Assert.Equal(120, Worm("PlayerWorm0").currentHP);
		Play.Do("wait 3");
		Assert.Null(Play.Find("GrenadeLauncherBullet"));
		Assert.InRange(Worm("PlayerWorm0").currentHP, 80, 99);
		// Pushed away from the grenade on its right, and kept on the ground.
		Assert.InRange(Worm("PlayerWorm0").transform.position.x, 4, 4.7f);
	}

	[Fact]
	public void BotShootsAtThePlayerWithinItsTurn()
	{
		// Seed 2: the bot at x 13, the player's worm at x -13, the farthest spawn points; the
		// strongest wind blows against the shot.
		Battle(2);
		Assert.Equal(GameManager.Owner.bot, GameManager.turnOwner);
		Game.windArea.forceMagnitude = 3;
		Play.Do("wait 5");
		Assert.Contains("slingshotFire", AudioSource.played);
		Assert.Equal(GameManager.Owner.player, GameManager.turnOwner);
		Assert.Equal(2, Game.turnNumber);
	}

	/// <summary>The force the bot first settles on, with this wind blowing.</summary>
	static float BotForce(float wind)
	{
		Save(35, false);
		Play.Load("Menu");
		Play.Do("press BattleButton");
		Until(() => Game);
		Game.windArea.forceMagnitude = wind;
		Until(() => Play.Logged("force="));
		return float.Parse(Debug.logs.First(l => l.StartsWith("force=")).Substring(6), System.Globalization.CultureInfo.InvariantCulture);
	}

	[Fact]
	public void BotAllowsForTheWind()
	{
		// The bot (at x 5) shoots left: a wind to the right blows against the shot.
		Assert.True(BotForce(3) > BotForce(-3));
	}

	[Fact]
	public void CameraDragsAndZooms()
	{
		Battle(1);
		Transform cam = Camera.main.transform;
		Play.Do("down 640 360", "move 540 360", "up 540 360", "wait 1");
		Assert.InRange(cam.position.x, -11, -10);
		Play.Do("pinch 100", "wait 1");
		Assert.InRange(Camera.main.orthographicSize, 6.5f, 7);
		Play.Do("scroll -2");
		Assert.Equal(6, Camera.main.GetComponent<SmoothFollow>().wantedSize, 3);
	}

	[Fact]
	public void CameraStaysInTheArenaAndStillWhileAiming()
	{
		Battle(1);
		SmoothFollow follow = Camera.main.GetComponent<SmoothFollow>();
		for (int i = 0; i < 3; i++)
			Play.Do("down 100 360", "move 1240 360", "up 1240 360");
		Play.Do("wait 3");
		// The arena's right edge (x 20) less half the view's width.
		Assert.Equal(20 - 5 * 16 / 9f, Camera.main.transform.position.x, 2);
		Play.Do("scroll 100");
		Assert.Equal(9, follow.wantedSize);
		Play.Do("scroll -100");
		Assert.Equal(3, follow.wantedSize);
		Vector3 offset = follow.offset;
		Play.Do("press FireButton", "wait 0.3", "down 100 360", "move 1240 360", "wait 0.1");
		Assert.Equal(offset, follow.offset);
	}

	[Fact]
	public void TutorialPromptsUntilTheShotAndIsSaved()
	{
		Save(3, true);
		Fight();
		Assert.Equal("Swipe to move camera.", Play.Text("NotificationText"));
		Play.Do("down 640 360", "move 540 360", "up 540 360");
		Assert.Equal("Pinch with two fingers to zoom in or out.", Play.Text("NotificationText"));
		Play.Do("pinch 100", "wait 0.1", "press FireButton", "wait 0.3", "down 440 437", "wait 0.25");
		Assert.Equal("Take the finger away from the touch screen to shoot.", Play.Text("NotificationText"));
		Play.Do("up 440 437", "wait 0.1");
		Assert.Equal("Good luck. Try to win your opponent.", Play.Text("NotificationText"));
		Play.Do("wait 8");
		Assert.Null(Play.Find("Notification"));
		Assert.Equal(0, PlayerPrefs.GetInt(GameInfo.path + "tutorial"));
	}

	[Fact]
	public void TutorialAimingPromptWaitsForTheFireButton()
	{
		Save(3, true);
		Fight();
		Play.Do("down 640 360", "move 540 360", "up 540 360", "pinch 100", "wait 0.5");
		Assert.Equal("Click on weapon button to start aiming.", Play.Text("NotificationText"));
		Play.Do("press FireButton", "wait 0.3");
		Assert.Equal("Touch the screen to start shooting.", Play.Text("NotificationText"));
	}

	[Fact]
	public void TutorialBattleIsTame()
	{
		// Seed 2 lets the bot start an ordinary battle.
		Save(2, true, 0, 1);
		Fight();
		Assert.Equal(GameManager.Owner.player, GameManager.turnOwner);
		Assert.All(Game.teamBot, w => Assert.Equal("Slingshot", w.GetComponent<Worm>().weapon.name));
		Assert.Equal("Sample opponent rating 0.", Play.Text("OpponentNameText"));
		// The turn never runs out.
		Assert.True(Game.turnTime > Game.maxTurnTime);
		Assert.Null(Play.Find("TimerText"));
	}

	/// <summary>The battle stops behind the result panel: no turn goes on and nothing throws.</summary>
	static void StaysStill()
	{
		float time = Game.turnTime;
		Play.Do("wait 5");
		Assert.Equal(time, Game.turnTime);
		Assert.False(Play.Logged("Exception"));
	}

	[Fact]
	public void WinPaysOutAndLeavesAChest()
	{
		Battle(3);
		Play.Do(hit);
		Until(() => Game.turnNumber == 3 && GameManager.ready);
		// Calm, so the same aim hits again, and this time for good.
		Game.windArea.forceMagnitude = 0;
		Worm("BotWorm0").currentHP = 10;
		Play.Do(hit);
		Play.Do("wait 3");
		Assert.Equal("You win!", Play.Text("ResultText"));
		Assert.Equal("50", Play.Text("ResultGold"));
		Assert.Equal("10", Play.Text("ResultRating"));
		Assert.NotNull(Play.Find("Star4"));
		Assert.Equal(10, PlayerPrefs.GetInt(GameInfo.path + "rating"));
		Assert.Equal(1, PlayerPrefs.GetInt(GameInfo.path + "winStreak"));
		Assert.Equal(50, AchievementsManager.CurrentGold);
		Assert.Equal(1, AchievementsManager.GetAchievementByID("1").CurrentProgress);
		Assert.True(AchievementsManager.CurrentXP >= 10);
		StaysStill();
		Play.Do("press MenuButton", "wait 1");
		Assert.NotNull(Play.Find("Chest0"));
		// The surviving worm leaves with its scene: no death explosion.
		Assert.False(Play.Logged("not cleaned up"));
		// The next battle waits for its own preparing time.
		Play.Do("press BattleButton", "wait 5");
		Assert.NotNull(GameManager.Instance);
		Assert.False(GameManager.ready);
	}

	[Fact]
	public void LossTakesRatingDownToZeroAndEndsTheStreak()
	{
		Save(3, false);
		PlayerPrefs.SetInt(GameInfo.path + "rating", 5);
		PlayerPrefs.SetInt(GameInfo.path + "winStreak", 2);
		Fight();
		Game.turnTime = 0;
		// While the bot's bullet flies, the player's worm falls into the kill zone.
		Until(Flying);
		Worm("PlayerWorm0").transform.position = new Vector3(5, -9, 0);
		Play.Do("wait 3");
		Assert.Empty(Game.teamPlayer);
		Assert.Equal("You lose!", Play.Text("ResultText"));
		Assert.Null(Play.Find("Star0"));
		Assert.Equal(0, PlayerPrefs.GetInt(GameInfo.path + "rating"));
		Assert.Equal(0, PlayerPrefs.GetInt(GameInfo.path + "winStreak"));
		StaysStill();
		Play.Do("press MenuButton", "wait 1");
		Assert.Null(Play.Find("Chest0"));
	}

	[Fact]
	public void KillingTheLastBotWormOnTheFirstTurnWins()
	{
		Battle(3);
		Worm("BotWorm0").currentHP = 10;
		Play.Do(hit);
		Play.Do("wait 3");
		Assert.Empty(Game.teamBot);
		Assert.True(Game.gameEnded);
		Assert.Equal("You win!", Play.Text("ResultText"));
	}

	[Fact]
	public void FirstPlayerTurnAfterALossTakesALivingPlayerWorm()
	{
		// Seed 4: the bot starts; one of the player's two worms dies while its bullet flies.
		Battle(4, 0, 1);
		Until(Flying);
		Worm("PlayerWorm1").TakeDamage(1000);
		Play.Do("wait 4");
		Assert.Equal(2, Game.turnNumber);
		Assert.Same(Play.Find("PlayerWorm0"), GameManager.wormTurn);
	}
}
