/*
 * A worm unit. Start sets max HP from the saved level and picks body and arm sprites by theme,
 * with enemies taking the opposite theme. While GameManager is ready and it is this player worm's
 * turn in the shooting stage, holding the button aims at the pointer and charges force. Releasing
 * fires through Weapon.Shot and ends the turn. TakeDamage lowers HP, spawns a damage popup and
 * plays a sound, destroying the worm at zero or below.
 */
using UnityEngine;
using UnityEngine.UI;

public class Worm : MonoBehaviour {

	public int wormID;

	public float baseHP;
	public float hpPerLevel;

	[HideInInspector]
	public float maxHP;
	[HideInInspector]
	public float currentHP;
	public Slider HPSlider;
	public GameObject damageText;

	public Weapon weapon;

	public GameObject forceImage;
	public GameObject deathExplosion;
	public float deathDamage;

	public Transform bulletStart;

	public SpriteRenderer weaponSprite;

	public float force;
	public float forcePerFrame;
	public float maxForce;
	public bool shooting = false;

	public float angle;

	public GameManager.Owner owner;

	void Start () {
		InitiallizeStats ();
		currentHP = maxHP;
		if (owner == GameManager.Owner.player) {
			gameObject.GetComponent<SpriteRenderer> ().sprite = GameInfo.Instance.wormSprites [(int)GameInfo.wormTheme];
		} else {
			// 1 minus the theme index swaps the two themes, 0 to 1 and 1 to 0, so bots look
			// opposite to the player.
			gameObject.GetComponent<SpriteRenderer> ().sprite = GameInfo.Instance.wormSprites [1-(int)GameInfo.wormTheme];
		}
		UpdateForceImage ();
	}
	
	void Update () {
		if (!GameManager.ready) {
			return;
		}

		// Only the worm whose turn it is reacts to input.
		if (owner == GameManager.Owner.player && (GameManager.wormTurn).Equals(gameObject)) {
			if (GameManager.Instance.gameStage == GameManager.GameStage.shooting && Input.GetMouseButton (0)) {
				shooting = true;
				CollectForce ();
			} else {
				shooting = false;
			}

			// On the release frame GetMouseButton is already false, so shooting was just cleared
			// before Shoot runs.
			if (Input.GetMouseButtonUp (0) && GameManager.Instance.gameStage == GameManager.GameStage.shooting) {
				Shoot ();
			}
		}
		
	}

	void InitiallizeStats(){
		InitiallizeHP (wormID);
		InitiallizeWeapon ();
	}

	void InitiallizeWeapon(){
		int weaponID = weapon.weaponID;
		if (owner == GameManager.Owner.player) {
			if (GameInfo.wormTheme == GameInfo.WormTheme.red) {
				weaponSprite.sprite = GameInfo.Instance.redArmWeapons [weaponID];
			} else {
				weaponSprite.sprite = GameInfo.Instance.greenArmWeapon [weaponID];
			}
		} else {
			if (GameInfo.wormTheme == GameInfo.WormTheme.red) {
				weaponSprite.sprite = GameInfo.Instance.greenArmWeapon [weaponID];
			} else {
				weaponSprite.sprite = GameInfo.Instance.redArmWeapons [weaponID];
			}
		}
	}

	void InitiallizeHP(int wormID){
		// Example: baseHP 100, hpPerLevel 20, level 3 gives 160.
		maxHP = baseHP + GameInfo.wormLevels [wormID] * hpPerLevel;
	}

	void AddToTeam(){
		if (owner == GameManager.Owner.player) {
			GameManager.Instance.teamPlayer.Add (gameObject);
		} else {
			GameManager.Instance.teamBot.Add (gameObject);
		}
	}

	public void CollectForce(){
		UpdateForceImage ();

		// Force grows per Update call, so charge time follows frame rate. The gauge was drawn
		// before this increment, so it shows the previous frame's force.
		force += forcePerFrame;
		force = Mathf.Clamp (force, 0f, maxForce);

		if (GameManager.Instance.currentAction != GameManager.CurrentAction.shooting) {
			GameManager.Instance.currentAction = GameManager.CurrentAction.shooting;
		}
	}

	public void UpdateForceImage(){
		if (shooting) {
			forceImage.SetActive (true);

			Vector3 direction = Vector3.zero;
			if (owner == GameManager.Owner.player) {
				direction = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 10)) - forceImage.transform.position;
				if (direction.y > 0f) {
					// With localScale.x of 1, a pointer up and right at 45 degrees gives 90 - 45 =
					// 45. With -1, the same pointer gives 180 - 45 = 135. A pointer below uses the
					// -90 branch instead: dx 1, dy -1 gives -45.
					angle = 90f * (1f - transform.localScale.x) + transform.localScale.x * (Mathf.PI / 2f - Mathf.Atan (direction.x / direction.y)) * 180f / Mathf.PI;
				} else {
					angle = 90f * (1f - transform.localScale.x) + transform.localScale.x * (-Mathf.PI / 2f - Mathf.Atan (direction.x / direction.y)) * 180f / Mathf.PI;
				}
			}
			RotateForceImage (angle);

			// The integer angle is normalised to 0..359. Angles from 96 to 264 point behind the
			// worm and flip it; for example, 135 flips.
			if (NeedToFlipWorm ()) {
				FlipWorm ();
			}

			forceImage.GetComponent<Image> ().fillAmount = force / maxForce;
		} else {
			forceImage.SetActive (false);
		}
	}

	public void RotateForceImage(float angle){
		forceImage.transform.eulerAngles = new Vector3 (0f, 0f,angle);
	}

	public void Shoot(){
		float wormUpAngle;
		// Facing left mirrors the angle: 45 becomes 135.
		if (transform.localScale.x > 0) {
			wormUpAngle = angle;
		} else {
			wormUpAngle = 180f - angle;    
		}
		weapon.Shot (bulletStart.position, wormUpAngle, force);
		force = 0f;
		// shooting is already false here, so this hides the gauge after the force reset.
		UpdateForceImage ();
		GameManager.Instance.EndTurn ();
	}

	public void CancleShot(){
		force = 0f;
		shooting = false;
		UpdateForceImage ();
	}

	private bool NeedToFlipWorm(){
		if ((((int)angle % 360) + 360) % 360 >= -5 && (((int)angle % 360) + 360) % 360 <= 95 || (((int)angle % 360) + 360) % 360 >= 265 && (((int)angle % 360 ) + 360) % 360 <= 365) {
			return false;
		}

		return true;
	}

	public void FlipWorm(){
		transform.localScale = new Vector3 (-transform.localScale.x, transform.localScale.y, transform.localScale.z);
	}

	/// <summary>
	/// Worms only leave their team list when destroyed, which also sets off their death explosion. A worm
	/// that goes with its scene as it unloads does neither.
	/// </summary>
	void OnDestroy(){
		if (!gameObject.scene.isLoaded)
			return;
		GameObject go = Instantiate (deathExplosion, transform.position, Quaternion.identity);
		go.GetComponent<Explosion> ().damage = deathDamage;

		RemoveFromTeam();
	}

	private void RemoveFromTeam(){
		switch (owner) {
		case GameManager.Owner.bot:
			GameManager.Instance.teamBot.Remove (gameObject);
			break;
		case GameManager.Owner.player:
			GameManager.Instance.teamPlayer.Remove (gameObject);
			break;
		}
	}

	public void TakeDamage(float damage){
		Debug.Log (damage+" damage taken");

		// HP may go below zero, and the popup shows the full damage, not the HP actually lost.
		currentHP -= damage;

		GameObject go = Instantiate (damageText, transform.position, Quaternion.identity);
		go.GetComponent<DamageCanvas> ().damageTaken = damage;

		if (currentHP <= 0f) {
			Destroy (gameObject);
			WeaponSound.Instance.PlayOneShot (WeaponSound.Instance.wormExplosion);
		} else {
			// The integer Random.Range excludes its maximum, so any clip index can come up, and
			// the array must have at least one clip.
			int number = Random.Range (0, WeaponSound.Instance.wormOushes.wormOuch.Length);
			WeaponSound.Instance.PlayOneShot (WeaponSound.Instance.wormOushes.wormOuch [number]);
		}
	}
}
