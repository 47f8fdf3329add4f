/*
 * Runs one battle using the arena and worms that GameInfo.Instance.sceneTransitionInfo describes,
 * so that info must be set before this scene loads. Awake activates the arena, trims both teams to
 * the fielded count, places them and arms them. After preparingTime, PreparingManagement picks the
 * first owner and worm and sets ready. Update counts turnTime down, and when it runs out it ends
 * the turn and calls Next. NextTurn then flips the owner, changes the wind and picks the next
 * worm. CheckWin, run during each worm selection, hands a finished game to PlayerWin or BotWin,
 * which update and save GameInfo. The static fields ready, wormTurn, turnOwner and cameraScript
 * expose the turn state to other scripts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

	public GameObject turnText;

	public bool gameEnded = false;

	public Text timerText;

	public static GameManager Instance;

	public Vector2 windDifference;

	public AreaEffector2D windArea;

	public BotController bot;

	public int ratingForWinPerWorm;

	public int goldForWin;

	public int opponentsRatingDifference;

	public GameObject changeStateButtonHightlighted;

	public GameObject changeStateButtonUnhightlighted;

	public GameObject[] arenas;

	public enum CurrentAction
		{
			none,
			movingCamera,
			zoomingCamera,
			aiming,
			shooting,
			shot
		};
	public CurrentAction currentAction = CurrentAction.none;

	public enum GameStage
		{
			cameraManipulation,
			shooting
		};
	public GameStage gameStage = GameStage.cameraManipulation;

	public enum Owner
		{
			bot,
			player
		};

	[System.Serializable]
	public class SpawnPositions
	{
		public List<Transform> leftPositions;
		public List<Transform> rightPositions;
	}
	public SpawnPositions[] spawnPositions;

	public GameObject[] playerWorms;
	public GameObject[] botWorms;

	public GameObject arrowPointerPrefab;
	public float arrowPointerHeight;
	GameObject currentArrowPointer;
	public bool wormTurnStarted = false;

	public Weapon[] weapons;

	public List<GameObject> teamPlayer;
	public List<GameObject> teamBot;

	/// <summary>
	/// Index of the current worm in each team, advanced modulo the team size by NextWorm.
	/// </summary>
	int turnPlayerWormID;
	int turnBotWormID;

	public float preparingTime;

	public static bool ready;

	public static GameObject wormTurn;
	public static Owner turnOwner;

	public float maxTurnTime;

	[HideInInspector]
	public float turnTime;

	public float turnTransitionTime;

	/// <summary>
	/// Starts at 1 for the opening turn, and NextTurn raises it before choosing a worm.
	/// </summary>
	public int turnNumber = 1;

	public static SmoothFollow cameraScript;

	void Awake()
	{
		Instance = this;
		ready = false;
		SetArena();
		// SetWormsCount fills teamPlayer and teamBot, and the two calls after it index those
		// lists, so this order is required.
		SetWormsCount();
		SetWormsPositions();
		SetWormsWeapon();
	}

	// Use this for initialization
	void Start () {
		// Parks the timer before the preparation wait so Update cannot end a turn that has not
		// started.
		StopTimer();
		// StartCoroutine runs only up to the first yield right away, so cameraScript, assigned on
		// the next line, is set before the coroutine resumes and uses it.
		StartCoroutine( PreparingManagement() );
		cameraScript = Camera.main.GetComponent<SmoothFollow>();
	}
	
	// Update is called once per frame
	void Update () {
		// In the tutorial the timer is parked again every frame, so turns never time out.
		if(GameInfo.tutorial == true)
		{
			StopTimer();
		}
		turnTime -= Time.deltaTime;
		UpdateTimerText();

		if(turnTime < 0)
		{
			EndTurn();
			StopTimer();
			bot.isTurning = false;
			Next();
		}
	}

	void UpdateTimerText()
	{
		// Rounded to whole seconds, so 12.7 shows as "13s".
		timerText.text = string.Format("{0}s", Mathf.Round(turnTime) );
	}

	void SetArena()
	{
		var countArena = arenas.Length;
		for(int i = 0; i < countArena; ++i)
		{
			// Only the arena whose index equals arenaID stays active.
			if(i == GameInfo.Instance.sceneTransitionInfo.arenaID)
			{
				arenas[i].SetActive(true);
			}
			else
			{
				arenas[i].SetActive(false);
			}
		}
	}
	void SetWormsCount()
	{
		// Both teams get as many worms as the player fielded, and the unused prefab worms are
		// destroyed. For example, 5 slots and 3 worms destroy slots 3 and 4 on each side. botWorms
		// needs at least playerWorms.Length entries.
		var count = GameInfo.Instance.sceneTransitionInfo.battleWorms.Count;
		var maxCount = playerWorms.Length;
		for(int i = 0; i < maxCount; ++i)
		{
			if(i < count)
			{
				teamPlayer.Add(playerWorms[i]);
			}
			else
			{
				Destroy( playerWorms[i] );
			}
		}
		for(int i = 0; i < maxCount; ++i)
		{
			if(i < count)
			{
				teamBot.Add(botWorms[i]);
			}
			else
			{
				Destroy( botWorms[i] );
			}
		}
	}

	void SetWormsPositions()
	{
		// A coin flip decides which team starts on the left. The team on the right gets this
		// GameManager's own scale with x negated.
		var side = Random.Range(0,2);
		if( side == 0)
		{
			var count = teamPlayer.Count;
			for(int i = 0; i < count; ++i)
			{
				var id = Random.Range(0, spawnPositions[GameInfo.Instance.sceneTransitionInfo.arenaID].leftPositions.Count);
				teamPlayer[i].transform.position = spawnPositions[GameInfo.Instance.sceneTransitionInfo.arenaID].leftPositions[id].position;
				// Each spawn point is removed once used, so no two worms share one. Each side
				// needs at least as many points as its team has worms.
				spawnPositions[GameInfo.Instance.sceneTransitionInfo.arenaID].leftPositions.Remove( spawnPositions[GameInfo.Instance.sceneTransitionInfo.arenaID].leftPositions[id] );
			}

			count = teamBot.Count;
			for(int i = 0; i < count; ++i)
			{
				var id = Random.Range(0, spawnPositions[GameInfo.Instance.sceneTransitionInfo.arenaID].rightPositions.Count);
				teamBot[i].transform.position = spawnPositions[GameInfo.Instance.sceneTransitionInfo.arenaID].rightPositions[id].position;
				teamBot[i].transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
				spawnPositions[GameInfo.Instance.sceneTransitionInfo.arenaID].rightPositions.Remove( spawnPositions[GameInfo.Instance.sceneTransitionInfo.arenaID].rightPositions[id] );
			}
		}
		else
		{
			var count = teamBot.Count;
			for(int i = 0; i < count; ++i)
			{
				var id = Random.Range(0, spawnPositions[GameInfo.Instance.sceneTransitionInfo.arenaID].leftPositions.Count);
				teamBot[i].transform.position = spawnPositions[GameInfo.Instance.sceneTransitionInfo.arenaID].leftPositions[id].position;
				spawnPositions[GameInfo.Instance.sceneTransitionInfo.arenaID].leftPositions.Remove( spawnPositions[GameInfo.Instance.sceneTransitionInfo.arenaID].leftPositions[id] );
			}

			count = teamPlayer.Count;
			for(int i = 0; i < count; ++i)
			{
				var id = Random.Range(0, spawnPositions[GameInfo.Instance.sceneTransitionInfo.arenaID].rightPositions.Count);
				teamPlayer[i].transform.position = spawnPositions[GameInfo.Instance.sceneTransitionInfo.arenaID].rightPositions[id].position;
				teamPlayer[i].transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
				spawnPositions[GameInfo.Instance.sceneTransitionInfo.arenaID].rightPositions.Remove( spawnPositions[GameInfo.Instance.sceneTransitionInfo.arenaID].rightPositions[id] );
			}
		}
	}

	void SetWormsWeapon()
	{
		var count = teamPlayer.Count;
		for(int i = 0; i < count; ++i)
		{
			// Player worm i takes the weapon of battle worm i, and weapons is indexed by weapon
			// ID.
			teamPlayer[i].GetComponent<Worm>().weapon = weapons[GameInfo.Instance.sceneTransitionInfo.battleWorms[i].weaponID];
		}

		// Outside the tutorial, bot weapons are drawn from the IDs 0 to weaponSprites.Length - 1
		// without replacement, so each bot worm gets a different weapon. The loop runs
		// teamPlayer.Count times, and that count equals the bot team's size here. In the tutorial
		// every bot gets weapon 0.
		var botWeaponList = new List<int>();
		var maxWeaponCount = GameInfo.Instance.weaponSprites.Length;
		for(int i = 0; i < maxWeaponCount; ++i)
		{
			botWeaponList.Add(i);
		}
		count = teamPlayer.Count;
		for(int i = 0; i < count; ++i)
		{
			if(GameInfo.tutorial == false)
			{
				var id = Random.Range(0, botWeaponList.Count);
				teamBot[i].GetComponent<Worm>().weapon = weapons[botWeaponList[id]];
				botWeaponList.RemoveAt(id);
			}
			else
			{
				var id = 0;
				teamBot[i].GetComponent<Worm>().weapon = weapons[id];
				botWeaponList.Remove(id);
			}
		}
	}

	public IEnumerator PreparingManagement()
	{
		yield return new WaitForSeconds(preparingTime);

		StartTimer();
		turnOwner = GetRandomOwner();
		wormTurn = GetRandomWorm();

		cameraScript.SetTarget( wormTurn.transform );
		cameraScript.SetOnCamera();

		// The arrow follows the worm whose turn it is. StopTimer deletes it, and NextTurn creates
		// a new one.
		currentArrowPointer = Instantiate(arrowPointerPrefab, wormTurn.transform.position + new Vector3(0, arrowPointerHeight, 0), Quaternion.identity);
		currentArrowPointer.GetComponent<PointerArrow>().target = wormTurn.transform;

		ready = true;
	}

	public IEnumerator ShowYouAndOpponentTexts()
	{
		yield return new WaitForSeconds(1.0f);
	}

	void StartTimer()
	{
		timerText.gameObject.SetActive(true);
		turnTime = maxTurnTime;
	}

	public void StopTimer()
	{
		timerText.gameObject.SetActive(false);
		// Parking works by pushing turnTime far out. For example, a maxTurnTime of 30 gives 3000
		// seconds.
		turnTime = maxTurnTime * 100;
		if(currentArrowPointer)
		{
			currentArrowPointer.GetComponent<PointerArrow>().Delete();
		}
	}

	GameObject GetRandomWorm()
	{
		// If the game has ended, this returns null and no worm is chosen.
		CheckWin();
		if(gameEnded)
			return null;

		GameObject turnWorm = null;

		switch(turnOwner)
		{
		case Owner.bot:
			turnBotWormID = Random.Range(0, teamBot.Count);
			turnWorm = teamBot[turnBotWormID];
			break;
		case Owner.player:
			turnPlayerWormID = Random.Range(0, teamPlayer.Count);
			turnWorm = teamPlayer[turnPlayerWormID];
			break;
		}

		return turnWorm;
	}

	Owner GetRandomOwner()
	{
		if(GameInfo.tutorial == true)
		{
			return Owner.player;
		}
		int rnd = Random.Range( 0, 2 );
		// 0 maps to bot and 1 maps to player.
		return (Owner)rnd;
	}

	public void ChangeOwner()
	{
		// Turns 0 into 1 and 1 into 0, and each change of owner also rolls a new wind force.
		turnOwner = (Owner)(1 - (int)turnOwner);
		SetRandomWind();
	}

	void SetRandomWind()
	{
		// The wind force is a random float between windDifference.x and windDifference.y.
		windArea.forceMagnitude = Random.Range( windDifference.x, windDifference.y );
	}
	
	void CheckWin()
	{
		if( teamPlayer.Count == 0 )
		{
			gameEnded = true;
			BotWin();
		}
		if( teamBot.Count == 0 )
		{
			gameEnded = true;
			PlayerWin();
		}
	}

	public void Next()
	{
		StartCoroutine( NextTurn() );
	}

	public IEnumerator NextTurn()
	{
		yield return new WaitForSeconds( turnTransitionTime );

		turnNumber++;
		
		StartTimer();
		
		ChangeOwner();
		StartCoroutine( TurnTransitionEffects() );

		// PreparingManagement picks turn 1 at random, and the first NextTurn makes turnNumber 2
		// and also picks at random for the other side. From turn 3 onward NextWorm steps through
		// each team from that side's random start.
		if(turnNumber < 3)
		{
			wormTurn = GetRandomWorm();
		}
		else
		{
			wormTurn = NextWorm();
		}
		if( wormTurn != null )
		{
			currentArrowPointer = Instantiate(arrowPointerPrefab, wormTurn.transform.position + new Vector3(0, arrowPointerHeight, 0), Quaternion.identity);
			currentArrowPointer.GetComponent<PointerArrow>().target = wormTurn.transform;
		}
	}

	GameObject NextWorm()
	{
		CheckWin();
		if(gameEnded)
			return null;

		GameObject turnWorm = null;

		switch(turnOwner)
		{
		case Owner.player:
			if(teamPlayer.Count != 0)
			{
				// The modulo wraps the index around the current team size, which may have shrunk.
				// For example, index 2 in a team of 3 becomes 0.
				turnPlayerWormID = (turnPlayerWormID + 1) % teamPlayer.Count;
			}
			turnWorm = teamPlayer[turnPlayerWormID];
			break;
		case Owner.bot:
			if(teamBot.Count != 0)
			{
				turnBotWormID = (turnBotWormID + 1) % teamBot.Count;
			}
			turnWorm = teamBot[turnBotWormID];
			break;
		}
		
		return turnWorm;
	}

	IEnumerator TurnTransitionEffects()
	{
		Debug.Log("TurnTransitionEffects");
		turnText.SetActive(true);
		yield return new WaitForSeconds( turnTransitionTime );
		// Controls are flagged ready again only after the transition delay.
		ready = true;
	}

	void PlayerWin()
	{
		// The rating reported and added equals ratingForWinPerWorm times the surviving worms. The
		// last argument is maxWormsCount - fielded + survivors, so 5, 3 and 2 give 4.
		GameMenu.Instance.OnEnd(true, goldForWin, ratingForWinPerWorm * teamPlayer.Count, GameInfo.Instance.maxWormsCount - GameInfo.Instance.sceneTransitionInfo.battleWorms.Count + teamPlayer.Count);
		GameInfo.win = true;
		GameInfo.rating += teamPlayer.Count * ratingForWinPerWorm;
		GameInfo.winStreak += 1;
		GameInfo.SaveWinAndWinStreak();
		GameInfo.SaveRating();

		
		
		AchievementsManager.AddXP(ratingForWinPerWorm * teamPlayer.Count);	
		AchievementsManager.AddProgress("1", 1);
		// Progress for win streaks is added at streaks of 3, 6 and 10 or more, so a long streak
		// adds to all three.
		if(GameInfo.winStreak >= 3)
         AchievementsManager.AddProgress("2", 1);
		if(GameInfo.winStreak >= 6)
         AchievementsManager.AddProgress("6", 1);
		if(GameInfo.winStreak >= 10)
         AchievementsManager.AddProgress("7", 1);
		WeaponSound.Instance.PlayOneShot(WeaponSound.Instance.win);
	}

	void BotWin()
	{
		GameMenu.Instance.OnEnd(false, 0, 0, -1);
		GameInfo.win = false;
		// Subtracts fielded × ratingForWinPerWorm minus 1. For example, 3 worms at 10 each take
		// away 29. The result is clamped at 0, and the streak resets.
		GameInfo.rating -= GameInfo.Instance.sceneTransitionInfo.battleWorms.Count * ratingForWinPerWorm - 1;
		if(GameInfo.rating < 0)
		{
			GameInfo.rating = 0;
		}
		GameInfo.winStreak = 0;
		GameInfo.SaveWinAndWinStreak();
		GameInfo.SaveRating();
		WeaponSound.Instance.PlayOneShot(WeaponSound.Instance.lose);
	}
	public void EndTurn()
	{
		DeselectFireButton();
		return;
	}
	
	/// <summary>
	/// Only acts on the player's turn. It toggles between moving the camera and shooting, and
	/// switching to shooting waits 0.2 s.
	/// </summary>
	public void ChangeState()
	{
		if(turnOwner == Owner.player)
		{
	   		switch (gameStage)
	   		{
	   		case GameStage.cameraManipulation:
	   			StartCoroutine( SelectFireButton() );
	   			break;
	   		case GameStage.shooting:
	   			DeselectFireButton();
	   			break;
	   		}
   		}
	}

 	IEnumerator SelectFireButton()
	{
		yield return new WaitForSeconds(0.2f);
   			gameStage = GameStage.shooting;
   			changeStateButtonHightlighted.SetActive(true);
   			changeStateButtonUnhightlighted.SetActive(false);
	}
	 
	public void DeselectFireButton()
	{
		gameStage = GameStage.cameraManipulation;
   		changeStateButtonHightlighted.SetActive(false);
   		changeStateButtonUnhightlighted.SetActive(true);
   		// Requires wormTurn to be set, and cancels that worm's pending shot.
   		wormTurn.GetComponent<Worm>().CancleShot();
	}
}
