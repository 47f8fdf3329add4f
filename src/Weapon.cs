/*
 * Fires a bullet prefab at a given angle with an impulse scaled by weaponPower and the charged
 * force. It hands the bullet to the camera as its target, passes on the weapon's damage, marks
 * GameManager not ready, records the shot action and stops the turn timer. Damage is fixed in
 * Start from the saved level for weaponID.
 */
using UnityEngine;

public class Weapon : MonoBehaviour {

	public int weaponID;

	public GameObject bullet;

	public float baseDamage;
	public float damage;

	public float weaponPower;

	public float damageMultiplier;

	public void Start(){
		// A weaponID with no saved level is treated as level 1.
		if (GameInfo.weaponLevels.ContainsKey (weaponID)) {
			InitiallizeWeaponDamage (GameInfo.weaponLevels [weaponID]);	
		} else {
			InitiallizeWeaponDamage (1);
		}
	}

	void Update () {
		
	}

	protected void InitiallizeWeaponDamage(int weaponLevel){
		// Damage grows linearly per level above 1. Example: baseDamage 10, multiplier 0.2, level 3
		// gives 10 * (1 + 2 * 0.2) = 14.
		damage = baseDamage * (1f + (weaponLevel - 1) * damageMultiplier);
	}

	public virtual void Shot(Vector3 position, float angle, float force){
		Vector3 bulletAngle = new Vector3 (0f,0f,angle);
		GameObject go = Instantiate (bullet, position, Quaternion.Euler(bulletAngle));
		// Unit vector for the angle in degrees, times power and force. Example: angle 90 points
		// straight up.
		Vector2 bulletForce = new Vector2 (Mathf.Cos (angle*Mathf.PI/180.0f), Mathf.Sin (angle*Mathf.PI/180.0f))*weaponPower*force;

		Camera.main.GetComponent<SmoothFollow>().SetTarget (go.transform);

		go.GetComponent<Rigidbody2D> ().AddForce (bulletForce, ForceMode2D.Impulse);
		go.GetComponent<Bullet> ().damage = damage;
		GameManager.ready = false;

		if (GameManager.Instance.currentAction != GameManager.CurrentAction.shot) {
			GameManager.Instance.currentAction = GameManager.CurrentAction.shot;
		}

		GameManager.Instance.StopTimer ();
	}
}
