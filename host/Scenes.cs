/*
 * Builds the menu and battle scenes entirely in code and registers their builders with Engine by
 * name. Each builder first calls Prefabs, which fills the static prefab fields once; later steps
 * read those fields (worms take the explosion and damage canvas, weapons take the bullets, profile
 * windows take the achievement panel), so that call must come first. The small helpers New, Box,
 * Ui, Txt and Btn create each object under a parent at local design coordinates, and the builders
 * then wire the results into the game components' fields. Buttons made by Btn get an onClick
 * listener, which is what the "press" command invokes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The menu and battle scenes and their prefabs, built from the game's classes with blank art and
/// sounds. Register() makes them loadable by name ("Menu", "Battle").
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Index order is the weapon ID everywhere in this class: bullet i, weapon kind i, the sprites
	/// made from these names, and names like "RifleBullet" all line up by position.
	/// </summary>
	static readonly string[] weaponNames = { "Slingshot", "Bow", "Rifle", "RocketLauncher", "GrenadeLauncher" };
	/// <summary>
	/// Nine experience thresholds, each double the previous; Menu sets the worm level cap to this
	/// length (9) and shares the array with every worm and weapon slot.
	/// </summary>
	static readonly int[] expTable = { 10, 20, 40, 80, 160, 320, 640, 1280, 2560 };
	/// <summary>
	/// Upgrade costs, one per level, the same length as the experience table.
	/// </summary>
	static readonly int[] costTable = { 25, 50, 100, 200, 400, 800, 1600, 3200, 6400 };
	/// <summary>
	/// Filled by Prefabs and read by later scene builds; explosion doubles as the "already built"
	/// marker.
	/// </summary>
	static GameObject explosion, damageCanvas, arrow;
	static GameObject[] bullets;
	/// <summary>
	/// Only the component is kept; Profile hands it to each profile window as the prefab for
	/// achievement entries.
	/// </summary>
	static AchievementPanel achievementPanel;

	/// <summary>
	/// Only registers builders; nothing is built until Engine loads a scene by name.
	/// </summary>
	public static void Register()
	{
		// 1280 x 720 is the design size the layouts assume: (640, 360) is the centre of every
		// full-screen panel, and the backdrop's designSize matches.
		Screen.SetResolution(1280, 720, false);
		Engine.RegisterScene("Menu", Menu);
		Engine.RegisterScene("Battle", Battle);
	}

	/// <summary>
	/// The parent is set with world position not kept, then the local position is written, so x and
	/// y are relative to the parent, or world coordinates when there is none; z is always 0.
	/// </summary>
	static GameObject New(string name, Transform parent = null, float x = 0, float y = 0, params Type[] types)
	{
		GameObject go = new GameObject(name, types);
		if (parent != null)
			go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	/// <summary>A UI object: a RectTransform of w x h at local (x, y).</summary>
	static RectTransform Box(string name, Transform parent, float x = 0, float y = 0, float w = 100, float h = 40)
	{
		// The cast holds because a GameObject created with RectTransform among its types gets that
		// as its transform.
		RectTransform t = (RectTransform)New(name, parent, x, y, typeof(RectTransform)).transform;
		t.sizeDelta = new Vector2(w, h);
		return t;
	}

	static T Ui<T>(string name, Transform parent, float x = 0, float y = 0, float w = 100, float h = 40) where T : Component
	{
		return Box(name, parent, x, y, w, h).gameObject.AddComponent<T>();
	}

	static Text Txt(string name, Transform parent, float x = 0, float y = 0)
	{
		return Ui<Text>(name, parent, x, y);
	}

	/// <summary>
	/// Each button also gets an Image, so every button object carries a graphic, and the listener
	/// is the call the "press" command reaches through onClick.
	/// </summary>
	static GameObject Btn(string name, Transform parent, UnityAction onClick, float x = 0, float y = 0, float w = 100, float h = 40)
	{
		Button b = Ui<Button>(name, parent, x, y, w, h);
		b.gameObject.AddComponent<Image>();
		b.onClick.AddListener(onClick);
		return b.gameObject;
	}

	/// <summary>
	/// Returns its argument so a hidden object can be assigned inline.
	/// </summary>
	static GameObject Off(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	static Sprite Spr(string name)
	{
		// Every call makes a new blank 64 x 64 texture with a centred pivot; only the name tells
		// sprites apart, and it is what "show" prints for an image.
		Sprite s = Sprite.Create(new Texture2D(64, 64), new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f));
		s.name = name;
		return s;
	}

	static Sprite[] Sprs(string prefix, params string[] names)
	{
		// For example, Sprs("Red", weaponNames) yields RedSlingshot, RedBow, RedRifle,
		// RedRocketLauncher and RedGrenadeLauncher, each a separate sprite.
		return Array.ConvertAll(names, n => Spr(prefix + n));
	}

	static AudioClip Clip(string name)
	{
		// A clip with no data; its name is its only distinguishing mark.
		return new AudioClip { name = name };
	}

	static GameObject CanvasRoot(string name)
	{
		return New(name, null, 0, 0, typeof(RectTransform), typeof(Canvas));
	}

	static Camera Cam(float size)
	{
		// The MainCamera tag is what lets Camera.main find it, which "show" uses to turn worm
		// positions into screen points; at z -10 it sits in front of the z 0 objects.
		Camera c = New("Main Camera", null, 0, 0, typeof(Camera)).GetComponent<Camera>();
		c.tag = "MainCamera";
		c.transform.position = new Vector3(0, 0, -10);
		c.orthographic = true;
		// Orthographic size is half the view height in world units: Battle's 5 shows 10 units
		// vertically.
		c.orthographicSize = size;
		return c;
	}

	static void Loader(Transform ui)
	{
		// The loader itself sits at the scene root; only its bar and text go under the canvas,
		// near the bottom centre.
		LevelLoader l = New("LevelLoader").AddComponent<LevelLoader>();
		l.loadingBar = Ui<Image>("LoadingBar", Box("LoadingBarBack", ui, 640, 100));
		l.loadingText = Txt("LoadingText", ui, 640, 150);
	}

	/// <summary>
	/// Builds the prefabs once (again after Engine.Reset); called from a scene build, so they get no
	/// messages before Engine.Prefab takes them out of the scene.
	/// </summary>
	static void Prefabs()
	{
		// The check relies on Unity's object truth test, so a destroyed prefab reads as absent and
		// everything is rebuilt.
		if (explosion)
			return;
		// Built first because the bullets and worms below reference this prefab.
		GameObject ex = New("Explosion");
		ex.AddComponent<Animator>().stateLength = 0.5f;
		ex.AddComponent<AnimDestructor>();
		Explosion e = ex.AddComponent<Explosion>();
		e.explosionPower = 200;
		e.explosionRange = 2;
		// The object returned by Engine.Prefab is what gets stored and handed out, never the
		// object passed in.
		explosion = Engine.Prefab(ex);

		DamageCanvas dc = New("DamageCanvas", null, 0, 0, typeof(Canvas)).AddComponent<DamageCanvas>();
		dc.baseLifeTime = 1;
		dc.movespeed = 1;
		dc.damageText = Txt("DamageText", dc.transform);
		damageCanvas = Engine.Prefab(dc.gameObject);

		PointerArrow pa = New("PointerArrow", null, 0, 0, typeof(SpriteRenderer)).AddComponent<PointerArrow>();
		pa.offset = new Vector3(0, 1.2f, 0);
		pa.amplitude = 0.2f;
		pa.frequency = 5;
		pa.timeToMove = 0.3f;
		arrow = Engine.Prefab(pa.gameObject);

		// Five bullets indexed by weapon ID; Battle gives bullet i to weapon i.
		bullets = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			GameObject go = New(weaponNames[i] + "Bullet", null, 0, 0, typeof(SpriteRenderer), typeof(Rigidbody2D));
			go.tag = "Bullet";
			// The rifle's bullet flies on layer 9, outside the wind's mask (as BotController expects).
			go.layer = i == 2 ? 9 : 0;
			CircleCollider2D c = go.AddComponent<CircleCollider2D>();
			c.radius = 0.1f;
			// The grenade is solid: it lands on the ground and waits for its timer.
			c.isTrigger = i != 4;
			// Index 4 gets a Grenade, a Bullet subtype, so the shared fields below apply to it
			// too; worked through, indices 3 and 4 are explosive and use the "explosion" clip, the
			// others "hit", and only indices 1 and 3 rotate.
			Bullet b = i == 4 ? go.AddComponent<Grenade>() : go.AddComponent<Bullet>();
			b.bulletID = i;
			b.explosive = i >= 3;
			b.explosionAnim = explosion;
			b.destroy = Clip(b.explosive ? "explosion" : "hit");
			b.rotatable = i == 1 || i == 3;
			if (b is Grenade g)
			{
				// The timer canvas is a child one unit above the grenade, so its text follows the
				// grenade.
				g.rootCanvas = New("GrenadeCanvas", go.transform, 0, 1, typeof(Canvas)).transform;
				g.timerText = Txt("GrenadeTimer", g.rootCanvas);
				g.timeToExplode = 3;
			}
			bullets[i] = Engine.Prefab(go);
		}

		// Built at the root, outside any canvas, and then taken out of the scene as a prefab.
		AchievementPanel ap = Ui<AchievementPanel>("AchievementPanel", null, 0, 0, 600, 80);
		ap.gameObject.AddComponent<Image>();
		ap.nameField = Txt("AchievementName", ap.transform);
		ap.descriptionField = Txt("AchievementDescription", ap.transform);
		ap.lockedColor = Color.gray;
		ap.unlockedColor = Color.white;
		// Unlike Btn, this button gets no Image and no listener here; its label is a child text.
		ap.rewardButton = Ui<Button>("ClaimReward", ap.transform, 250);
		Txt("ClaimRewardText", ap.rewardButton.transform);
		ap.progressImage = Ui<Image>("AchievementProgress", ap.transform, 0, -30);
		achievementPanel = Engine.Prefab(ap.gameObject).GetComponent<AchievementPanel>();

		// Prefab components' buttons take method groups, so a copy's buttons call the copy.
		UINotification n = Ui<UINotification>("Notification", null, 640, 650, 600, 100);
		n.gameObject.AddComponent<Image>();
		n.icon = Ui<Image>("NotificationIcon", n.transform, -250);
		n.text = Txt("NotificationText", n.transform);
		n.closeButton = Btn("NotificationClose", n.transform, n.Close, 270, 30);
		// Registered under a name so game code can obtain the notification prefab by
		// "UINotification".
		Engine.RegisterResource("UINotification", Engine.Prefab(n.gameObject));

		// Its buttons use absolute design pixels, since the panel is a canvas root.
		MultiplayerPanel mp = CanvasRoot("MultiplayerPanel").AddComponent<MultiplayerPanel>();
		Btn("LeaderboardShare", mp.transform, mp.Sharing, 540, 100);
		Btn("LeaderboardAchievements", mp.transform, mp.AchievementsButton, 740, 100);
		Btn("LeaderboardClose", mp.transform, mp.Close, 1200, 680);
		Engine.RegisterResource("MultiplayerPanel", Engine.Prefab(mp.gameObject));
	}

	static ProfileWindow Profile(string name, AchievementsUI ach)
	{
		// A full design-size window centred in the AchievementsUI canvas; Menu builds two with
		// identical layouts, horizontal and vertical.
		ProfileWindow w = Ui<ProfileWindow>(name, ach.transform, 640, 360, 1280, 720);
		Transform t = w.transform;
		w.playerLvlField = Txt("PlayerLevel", t, -500, 300);
		w.playerGoldField = Txt("PlayerGold", t, -300, 300);
		w.playerXPBar = Ui<Image>("PlayerXP", t, 0, 300, 400, 20);
		w.playerNameField = Ui<InputField>("PlayerName", t, 0, 250, 300, 40);
		// The "type" command sets the field's text and invokes onEndEdit, which lands here.
		w.playerNameField.onEndEdit.AddListener(w.OnEndEditPlayerName);
		w.achievementsContainer = Box("Achievements", t, 0, -50, 800, 500).gameObject;
		// Needs Prefabs to have run already; Menu calls it before building these windows.
		w.achievementPrefab = achievementPanel;
		w.shopButton = Btn("ShopButton", t, ach.ShopButton_OnClick, 500, 300);
		Btn("ShareButton", t, ach.ShareButton_OnClick, 500, 200);
		Btn("LeaderboardButton", t, ach.LeaderboardButton_OnClick, 500, 100);
		Btn("ProfileClose", t, ach.CloseProfileWindow, 600, 330);
		Off(w.gameObject);
		return w;
	}

	static void Menu()
	{
		Prefabs();
		// GameInfo, AchievementsUI, SharingUI and ShopUI keep themselves across scenes; when the menu
		// is built again their new copies destroy themselves.
		GameInfo info = New("GameInfo").AddComponent<GameInfo>();
		info.wormSprites = Sprs("Worm", "Red", "Green");
		info.weaponSprites = Sprs("", weaponNames);
		info.redArmWeapons = Sprs("Red", weaponNames);
		info.greenArmWeapon = Sprs("Green", weaponNames);
		// Five matches the five worm slots in the team panel and the five worms built per side in
		// Battle.
		info.maxWormsCount = 5;

		AchievementsUI ach = CanvasRoot("AchievementsUI").AddComponent<AchievementsUI>();
		ach.debug = true;
		ach.profileWindowHorizontal = Profile("ProfileWindowHorizontal", ach);
		ach.profileWindowVertical = Profile("ProfileWindowVertical", ach);
		// A notification panel inside the AchievementsUI canvas, at top centre.
		ach.notification = Ui<AchievementPanel>("AchievementNotification", ach.transform, 640, 650, 600, 80);
		ach.notification.gameObject.AddComponent<Image>();

		SharingUI share = CanvasRoot("SharingUI").AddComponent<SharingUI>();
		Transform sw = Box("SharingWindow", share.transform, 640, 360, 800, 400);
		share.window = Off(sw.gameObject);
		share.titleText = Txt("SharingTitle", sw, 0, 150);
		share.facebookText = Txt("FacebookText", sw, -200, 0);
		share.twitterText = Txt("TwitterText", sw, 200, 0);
		Btn("FacebookButton", sw, share.FacebookButton, -200, -50);
		Btn("TwitterButton", sw, share.TwitterButton, 200, -50);
		Btn("SharingClose", sw, share.Close, 350, 170);

		ShopUI shop = CanvasRoot("ShopUI").AddComponent<ShopUI>();
		shop.gameObject.AddComponent<Shop>().useShop = true;
		shop.window = Off(Box("ShopWindow", shop.transform, 640, 360, 800, 400).gameObject);
		Btn("ShopClose", shop.window.transform, shop.Close, 350, 170);

		// A sprite pixel at scale 1 is a design pixel on screen (100 pixels a unit), as MSlider's drag expects.
		Cam(Screen.height / 200f);
		// With a height of 720 the camera size is 3.6, so the view is 7.2 units tall and 12.8
		// wide, which at 100 pixels a unit is the 1280 x 720 designSize set below.
		GameObject back = New("Backdrop", null, 0, 0, typeof(SpriteRenderer), typeof(MSprite));
		back.GetComponent<SpriteRenderer>().sprite = Spr("Backdrop");
		back.AddComponent<MApplication>().designSize = new Vector2(1280, 720);
		back.AddComponent<BackScript>();
		// A sound volume slider at the bottom of the view, dragged with the mouse.
		MSlider volume = New("SoundSlider", null, 0, 0, typeof(SpriteRenderer), typeof(BoxCollider2D)).AddComponent<MSlider>();
		volume.GetComponent<SpriteRenderer>().sprite = Spr("SliderBack");
		// The fill is a child sprite of the slider, so it moves with it.
		volume.fill = New("SoundSliderFill", volume.transform, 0, 0, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
		volume.fill.sprite = Spr("SliderFill");
		volume.aligment = MUIComponent.AligmentType.BOTTOM_CENTER;
		volume.aligmentPadding = new Vector2(0, 20);
		volume.DefaultValue = 1;
		// Each slider update copies the slider's value into the app's sound volume.
		volume.onUpdate = s => AppInfo.Instance.SoundVolume = s.value;

		MenuManager mm = New("MenuManager", null, 0, 0, typeof(AudioSource)).AddComponent<MenuManager>();
		mm.levelUpWorm = Clip("levelUpWorm");
		mm.levelUpWeapon = Clip("levelUpWeapon");
		mm.chestOpened = Clip("chestOpened");
		mm.buttonClick = Clip("buttonClick");
		Notifications reminders = New("Notifications").AddComponent<Notifications>();
		reminders.delay = 3600;
		reminders.title = "Your worms are waiting";
		New("StartAppBackPlugin").AddComponent<StartAppBackPlugin>();

		Transform ui = CanvasRoot("MenuCanvas").transform;
		Ui<Text>("GoldText", ui, 1100, 680).gameObject.AddComponent<GoldText>();
		Ui<Text>("RatingText", ui, 900, 680).gameObject.AddComponent<RatingText>();
		// The lambda looks up AchievementsUI.Instance at tap time, so after a menu rebuild it
		// reaches the surviving instance rather than the copy built here, which destroys itself.
		Btn("ProfileButton", ui, () => AchievementsUI.Instance.ShowProfileWindow(), 100, 680);
		NotificationDebug nd = New("NotificationDebug", ui, 1200, 400).AddComponent<NotificationDebug>();
		nd.icon = Spr("NotificationIcon");
		// Each action's method name becomes a button name, such as "DebugTopSmall" or
		// "DebugOpenShop"; Btn's defaults place all seven at the same spot inside
		// NotificationDebug.
		UnityAction[] previews = { nd.TopSmall, nd.TopBig, nd.MiddleSmall, nd.MiddleBig, nd.BottomSmall, nd.BottomBig, nd.OpenShop };
		foreach (UnityAction a in previews)
			Btn("Debug" + a.Method.Name, nd.transform, a);
		PanelManager panels = New("PanelManager").AddComponent<PanelManager>();

		ArenaPanel arena = Ui<ArenaPanel>("ArenaPanel", ui, 640, 360, 1280, 720);
		Transform at = arena.transform;
		// Two arenas: rating thresholds 0 and 100, matching the two arena images here and the two
		// arenas Battle builds.
		arena.ratingNeeded = new[] { 0, 100 };
		arena.arenaImages = Sprs("Arena", "0", "1");
		arena.arenaImage = Ui<Image>("ArenaImage", at, 0, 100, 600, 300);
		arena.forwardButton = Btn("ArenaNext", at, arena.NextArenaButton, 400, 100);
		arena.backButton = Btn("ArenaPrevious", at, arena.PreviousArenaButton, -400, 100);
		ArenLockingPanel locking = Ui<ArenLockingPanel>("ArenLockingPanel", at, 0, 100, 600, 300);
		locking.ratingLockingText = Txt("RatingLockingText", locking.transform);
		arena.arenaLockingPanel = Off(locking.gameObject);
		// The disabled overlay covers the battle button and takes its taps while shown.
		GameObject disabled = null;
		// The lambda reads disabled when tapped, by which time the next line has set it; since
		// "press" invokes onClick without any hit test, this activeSelf check is what makes the
		// shown overlay block the battle button.
		GameObject battle = Btn("BattleButton", at, () => { if (!disabled.activeSelf) panels.BattleButton(); }, 0, -300, 300, 100);
		mm.battleButtonDisabled = disabled = Off(Ui<Image>("BattleButtonDisabled", battle.transform, 0, 0, 300, 100).gameObject);

		ChestManager chests = New("ChestManager").AddComponent<ChestManager>();
		chests.chests = new GameObject[3];
		chests.chestTimerImages = new GameObject[3];
		chests.chestOpenedButtons = new GameObject[3];
		chests.timeToShowRewardPanel = 0.3f;
		// Three chests in a row at x -300, 0 and 300; each chest button and its "opened" button
		// share one spot and one action.
		for (int i = 0; i < 3; i++)
		{
			// A copy per pass: lambdas capturing i itself would all see 3 after the loop and pass
			// an out-of-range chest.
			int id = i;
			chests.chests[i] = Btn("Chest" + i, at, () => chests.TryOpenChest(id), -300 + 300 * i, -150, 150, 150);
			Image timer = Ui<Image>("ChestTimer" + i, chests.chests[i].transform, 0, -60, 150, 20);
			timer.gameObject.AddComponent<ChestTimer>();
			Txt("ChestTimerText" + i, timer.transform).gameObject.AddComponent<ChestTimerText>();
			chests.chestTimerImages[i] = timer.gameObject;
			chests.chestOpenedButtons[i] = Btn("ChestOpened" + i, at, () => chests.TryOpenChest(id), -300 + 300 * i, -150, 150, 150);
		}

		TeamPanel team = Ui<TeamPanel>("TeamPanel", ui, 640, 360, 1280, 720);
		team.wormButtons = new GameObject[5];
		team.expSliders = new Slider[5];
		team.weaponImages = new Image[5];
		team.readyToUpgradeImages = new GameObject[5];
		team.upgradeImages = new GameObject[5];
		team.upgradeWormTexts = new Text[5];
		// One more sprite for an empty slot (GameInfo.noWeaponID).
		team.weaponSprites = new List<Sprite>(info.weaponSprites) { Spr("NoWeapon") }.ToArray();
		team.wormExpTable = expTable;
		team.wormUpgradeCostTable = costTable;
		team.maxWormLevel = expTable.Length;

		WeaponManager armory = Ui<WeaponManager>("ArmoryPanel", ui, 640, 360, 1280, 720);
		armory.weaponButtons = new GameObject[5];
		armory.expSliders = new Slider[5];
		armory.readyToUpgradeImage = new GameObject[5];
		armory.upgradeImages = new GameObject[5];
		armory.upgradeWeaponTexts = new Text[5];
		armory.weaponExpTables = new WeaponManager.WeaponExpTable[5];
		armory.weaponUpgradeCostTables = new WeaponManager.WeaponExpTable[5];
		armory.moreWeaponButtons = new[] { Box("MoreWeapons", armory.transform, 0, -300).gameObject };
		// Each pass builds team slot i and armory slot i in columns at x -500 + 250 * i, that is
		// -500, -250, 0, 250 and 500.
		for (int i = 0; i < 5; i++)
		{
			int id = i;
			Transform w = Box("Worm" + i, team.transform, -500 + 250 * i, 0, 200, 400);
			team.wormButtons[i] = w.gameObject;
			Btn("ShowUpgradeWorm" + i, w, () => team.ShowUpgradeImage(id), 0, 100);
			team.expSliders[i] = Ui<Slider>("WormExp" + i, w, 0, 50);
			team.weaponImages[i] = Ui<Image>("TeamWeapon" + i, w);
			Btn("PreviousWeapon" + i, w, () => team.PreviousWeapon(id), -70);
			Btn("NextWeapon" + i, w, () => team.NextWeapon(id), 70);
			team.readyToUpgradeImages[i] = Ui<Image>("WormReady" + i, w, 70, 150).gameObject;
			Transform up = Box("UpgradeWormImage" + i, w, 0, -120);
			team.upgradeImages[i] = up.gameObject;
			team.upgradeWormTexts[i] = Txt("UpgradeWormText" + i, up);
			Btn("UpgradeWorm" + i, up, () => team.UpgradeWorm(id), 0, -50);

			w = Box("ArmoryWeapon" + i, armory.transform, -500 + 250 * i, 0, 200, 400);
			armory.weaponButtons[i] = w.gameObject;
			Btn("ShowUpgradeWeapon" + i, w, () => armory.ShowUpgradeImage(id), 0, 100);
			armory.expSliders[i] = Ui<Slider>("WeaponExp" + i, w, 0, 50);
			armory.readyToUpgradeImage[i] = Ui<Image>("WeaponReady" + i, w, 70, 150).gameObject;
			up = Box("UpgradeWeaponImage" + i, w, 0, -120);
			armory.upgradeImages[i] = up.gameObject;
			armory.upgradeWeaponTexts[i] = Txt("UpgradeWeaponText" + i, up);
			Btn("UpgradeWeapon" + i, up, () => armory.UpgradeWeapon(id), 0, -50);
			// Each weapon gets its own wrapper, but all five wrap the same two arrays.
			armory.weaponExpTables[i] = new WeaponManager.WeaponExpTable { expTable = expTable };
			armory.weaponUpgradeCostTables[i] = new WeaponManager.WeaponExpTable { expTable = costTable };
		}
		// Only slot 0 gets the worm image and the level texts.
		Ui<Image>("WormImage", team.wormButtons[0].transform, 0, 150).gameObject.AddComponent<WormImage>();
		Txt("WormLevelText", team.wormButtons[0].transform, -70, 150).gameObject.AddComponent<WormLevelText>();
		Txt("WeaponLevelText", armory.weaponButtons[0].transform, -70, 150).gameObject.AddComponent<WeaponLevelText>();

		RewardPanel reward = Ui<RewardPanel>("RewardPanel", ui, 640, 360, 1280, 720);
		// Five reward kinds, index-aligned with their images and counts: 50 exp, 100 gold, 20
		// steroids, 1 weapon, 1 worm; probabilities starts as five zeros.
		reward.rewardNames = new[] { "exp", "gold", "steroids", "weapon", "worm" };
		reward.rewardImages = Sprs("Reward", reward.rewardNames);
		reward.weaponProbabilityMultiplier = 5;
		reward.wormProbabilityMultiplier = 5;
		reward.probabilities = new float[5];
		reward.rewardCounts = new[] { 50, 100, 20, 1, 1 };
		reward.rewardEpsilon = 10;
		reward.rewardImage = Ui<Image>("RewardImage", reward.transform, 0, 100);
		reward.rewardText = Txt("RewardText", reward.transform);
		reward.rewardCountText = Txt("RewardCountText", reward.transform, 0, -50);
		Btn("RewardBack", reward.transform, reward.BackButton, 0, -250);
		// Hidden; the chest manager holds it along with the point where it is placed.
		chests.rewardPanel = Off(reward.gameObject);
		chests.rewardPanelPosition = Box("RewardPanelPosition", ui, 640, 360);

		Transform searching = Box("SearchingPanel", ui, 640, 360, 1280, 720);
		SearchingOpponentText sot = Txt("SearchingOpponentText", searching).gameObject.AddComponent<SearchingOpponentText>();
		sot.time = 3;
		sot.epsilonTime = 1;
		Off(searching.gameObject);

		WormThemeChoosingPanel theme = Ui<WormThemeChoosingPanel>("WormThemeChoosingPanel", ui, 640, 360, 1280, 720);
		Btn("ThemeRed", theme.transform, () => theme.ThemeButton(0), -200);
		Btn("ThemeGreen", theme.transform, () => theme.ThemeButton(1), 200);
		Btn("ThemeOk", theme.transform, theme.OkButton, 0, -200);

		panels.arenaPanel = arena.gameObject;
		panels.armoryPanel = armory.gameObject;
		panels.teamPanel = team.gameObject;
		panels.searchingOpponentPanel = searching.gameObject;
		panels.wormThemeChoosingPanel = theme.gameObject;
		// Forward and back sit in the bottom corners; the cast holds because Btn objects are built
		// by Box.
		panels.forwardButton = (RectTransform)Btn("PanelForward", ui, panels.ChangePanelForward, 1180, 60, 200, 112).transform;
		panels.backButton = (RectTransform)Btn("PanelBack", ui, panels.ChangePanelBack, 100, 60, 200, 112).transform;
		panels.timeToMovePanel = 0.3f;
		panels.buttonPanelSize = new Vector3(0.16f, 0.16f, 1);
		panels.epsilon = 100;
		// The loader is the last thing built in each scene.
		Loader(ui);
	}

	static GameObject[] Worms(string name, GameManager.Owner owner)
	{
		// Five worms per side are always built, whatever the team size.
		GameObject[] worms = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			// Far above the arena until GameManager places them (unused ones explode up there).
			GameObject go = worms[i] = New(name + i, null, 0, 50, typeof(SpriteRenderer), typeof(Rigidbody2D));
			go.tag = "Worm";
			// Layer 8 keeps worms out of the wind's mask set in Battle.
			go.layer = 8;
			go.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
			Worm w = go.AddComponent<Worm>();
			w.wormID = i;
			w.baseHP = 100;
			w.hpPerLevel = 20;
			w.forcePerFrame = 0.01f;
			w.maxForce = 1;
			w.owner = owner;
			w.bulletStart = New("BulletStart", go.transform, 0.5f, 0.5f).transform;
			w.weaponSprite = New("WeaponSprite", go.transform, 0.3f, 0, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
			// Sized in world units (1 x 0.2) under the worm, not in design pixels like the
			// canvases, and hidden.
			w.forceImage = Off(Ui<Image>("ForceImage", go.transform, 0, 0.3f, 1, 0.2f).gameObject);
			// Named after its worm, e.g. "PlayerWorm0HP", so the slider line printed by "show"
			// says whose HP it is.
			w.HPSlider = Ui<Slider>(go.name + "HP", go.transform, 0, 0.8f, 1, 0.1f);
			w.HPSlider.gameObject.AddComponent<HPSlider>();
			// Prefab fields from Prefabs, so Battle must call Prefabs before Worms, as it does.
			w.damageText = damageCanvas;
			w.deathExplosion = explosion;
			w.deathDamage = 30;
		}
		return worms;
	}

	static void Battle()
	{
		Prefabs();
		SmoothFollow follow = Cam(5).gameObject.AddComponent<SmoothFollow>();
		// The camera bounds run from x -20 to 20, matching the ground's width, and from y -3 to
		// 15.
		follow.leftBottomArenaPoint = New("ArenaLeftBottom", null, -20, -3).transform;
		follow.rightTopArenaPoint = New("ArenaRightTop", null, 20, 15).transform;
		follow.height = 1;
		follow.cameraZoomSpeed = 0.02f;
		follow.cameraZoomChangingSpeed = 5;
		follow.cameraZoomByScrollWheelSpeed = 25;
		follow.cameraMoveSpeed = 0.014f;
		follow.cameraMoveTime = 5;
		follow.maxSizes = new Vector2(3, 9);
		follow.wantedSize = 5;
		follow.startPosition = new Vector3(0, 3, -10);
		BulletDirectionImage dir = New("BulletDirection", null, 0, 0, typeof(SpriteRenderer)).AddComponent<BulletDirectionImage>();
		dir.bulletSprites = Sprs("Bullet", weaponNames);
		dir.bulletSprite = New("BulletIcon", dir.transform, 0, 0, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
		dir.rotationScale = 1;
		dir.offset = 0.5f;
		follow.bulletDirectionImage = dir.gameObject;

		GameManager gm = New("GameManager").AddComponent<GameManager>();
		gm.windDifference = new Vector2(-3, 3);
		gm.ratingForWinPerWorm = 10;
		gm.goldForWin = 50;
		gm.opponentsRatingDifference = 50;
		gm.preparingTime = 3;
		gm.maxTurnTime = 30;
		gm.turnTransitionTime = 1;
		gm.arrowPointerPrefab = arrow;
		gm.arrowPointerHeight = 1.5f;
		gm.teamPlayer = new List<GameObject>();
		gm.teamBot = new List<GameObject>();
		gm.arenas = new GameObject[2];
		gm.spawnPositions = new GameManager.SpawnPositions[2];
		// Two arenas, matching the two the arena panel offers.
		for (int a = 0; a < 2; a++)
		{
			// Ground from x -20 to 20 with its top at y 0; spawn points 5 on each side.
			Transform arena = New("Arena" + a).transform;
			gm.arenas[a] = arena.gameObject;
			// Centred at y -1 with height 2, the ground spans y -2 to 0 and x -20 to 20.
			New("Ground" + a, arena, 0, -1, typeof(SpriteRenderer)).AddComponent<BoxCollider2D>().size = new Vector2(40, 2);
			GameManager.SpawnPositions sp = gm.spawnPositions[a] = new GameManager.SpawnPositions();
			sp.leftPositions = new List<Transform>();
			sp.rightPositions = new List<Transform>();
			for (int k = 0; k < 5; k++)
			{
				// Left spawns at x -13, -11, -9, -7 and -5, right ones at 5 to 13, all one unit
				// above the ground's top.
				sp.leftPositions.Add(New("SpawnLeft" + k, arena, -13 + 2 * k, 1).transform);
				sp.rightPositions.Add(New("SpawnRight" + k, arena, 5 + 2 * k, 1).transform);
			}
		}
		// The wind fills the sky above the ground and pushes default-layer bodies only (not worms on
		// layer 8 nor the rifle's bullet on layer 9).
		GameObject wind = New("Wind", null, 0, 13);
		wind.tag = "Wind";
		BoxCollider2D wc = wind.AddComponent<BoxCollider2D>();
		wc.size = new Vector2(80, 24);
		wc.isTrigger = true;
		wc.usedByEffector = true;
		gm.windArea = wind.AddComponent<AreaEffector2D>();
		// Mask 1 << 0 selects layer 0 alone.
		gm.windArea.colliderMask = 1 << 0;
		// A trigger strip 200 wide spanning y -12 to -8, well below the ground.
		GameObject kill = New("KillZone", null, 0, -10);
		kill.AddComponent<Destructor>();
		BoxCollider2D kc = kill.AddComponent<BoxCollider2D>();
		kc.size = new Vector2(200, 4);
		kc.isTrigger = true;

		// One chained assignment stores the bot both in the game manager and in the local
		// variable.
		BotController bot = gm.bot = New("Bot").AddComponent<BotController>();
		bot.choosingTagerTime = 1;
		bot.calculatingTime = 0.2f;
		bot.angleEpsilon = 5;
		bot.forceEpsilon = 0.1f;
		gm.weapons = new Weapon[5];
		// Index-aligned with weaponNames and the bullets array.
		Type[] kinds = { typeof(Slingshot), typeof(Bow), typeof(Rifle), typeof(RocketLauncher), typeof(GrenadeLauncher) };
		for (int i = 0; i < 5; i++)
		{
			Weapon w = gm.weapons[i] = (Weapon)New(weaponNames[i]).AddComponent(kinds[i]);
			w.weaponID = i;
			w.bullet = bullets[i];
			// Base damage rises by weapon ID: 20, 25, 30, 35 and 40.
			w.baseDamage = 20 + 5 * i;
			w.damageMultiplier = 0.2f;
			// The bot aims low, along the line to its target: at force 1 it reaches the farthest
			// spawn points within its angle error, even against the strongest wind.
			w.weaponPower = 60;
		}
		gm.playerWorms = Worms("PlayerWorm", GameManager.Owner.player);
		gm.botWorms = Worms("BotWorm", GameManager.Owner.bot);

		WeaponSound ws = New("WeaponSound", null, 0, 0, typeof(AudioSource)).AddComponent<WeaponSound>();
		ws.slingshotFire = Clip("slingshotFire");
		ws.bowFire = Clip("bowFire");
		ws.rifleFire = Clip("rifleFire");
		ws.rocketFire = Clip("rocketFire");
		ws.grenadeFire = Clip("grenadeFire");
		ws.wormOushes = new WeaponSound.WormOuches { wormOuch = new[] { Clip("ouch1"), Clip("ouch2") } };
		ws.wormExplosion = Clip("wormExplosion");
		ws.win = Clip("win");
		ws.lose = Clip("lose");
		// Kept in a local because the fire button's aiming image needs it below.
		Tutorial tutorial = New("Tutorial").AddComponent<Tutorial>();

		Transform ui = CanvasRoot("BattleCanvas").transform;
		PreparingEffectManager prep = New("PreparingEffect", null, 0, 0, typeof(SpriteRenderer)).AddComponent<PreparingEffectManager>();
		prep.yourNameText = Ui<Text>("YourNameText", ui, 0, 0, 600, 60);
		prep.yourOpponentNameText = Ui<Text>("OpponentNameText", ui, 0, 0, 600, 60);
		prep.timeToMoveTexts = 0.5f;
		prep.timeToHoldTexts = 1.5f;
		gm.timerText = Txt("TimerText", ui, 640, 680);
		TurnTextScript turn = Ui<TurnTextScript>("TurnText", ui, 640, 500, 600, 60);
		turn.turnText = turn.gameObject.AddComponent<Text>();
		turn.speed = 50;
		turn.disappearingTime = 3;
		gm.turnText = Off(turn.gameObject);
		Ui<Image>("WindLeft", ui, 540, 640).gameObject.AddComponent<WindImage>().leftImage = true;
		Ui<Image>("WindRight", ui, 740, 640).gameObject.AddComponent<WindImage>();
		Ui<Image>("WeaponImage", ui, 1180, 200).gameObject.AddComponent<WeaponImage>();
		// The fire button calls the game manager's state change directly; its two state images are
		// its children.
		GameObject fire = Btn("FireButton", ui, gm.ChangeState, 1180, 80, 150, 150);
		gm.changeStateButtonHightlighted = Off(Ui<Image>("FireButtonOn", fire.transform).gameObject);
		// Shown only while aiming, so the tutorial's aiming step waits for the fire button.
		gm.changeStateButtonHightlighted.AddComponent<Aiming>().tutorial = tutorial;
		gm.changeStateButtonUnhightlighted = Ui<Image>("FireButtonOff", fire.transform).gameObject;

		GameMenu menu = New("GameMenu").AddComponent<GameMenu>();
		Transform panel = Box("GameMenuPanel", ui, 640, 360, 800, 500);
		menu.panel = Off(panel.gameObject);
		menu.resultText = Txt("ResultText", panel, 0, 150);
		menu.goldText = Txt("ResultGold", panel, -100, 50);
		menu.ratingText = Txt("ResultRating", panel, 100, 50);
		menu.stars = new GameObject[5];
		// Five stars in a row at x -200 to 200, 100 apart.
		for (int i = 0; i < 5; i++)
			menu.stars[i] = Ui<Image>("Star" + i, panel, -200 + 100 * i, -50).gameObject;
		Btn("MenuButton", panel, menu.MenuButton, 0, -180);
		Loader(ui);
	}
}
