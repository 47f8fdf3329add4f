/*
 * Fires through Weapon's Shot, then plays the grenade firing sound.
 */
using UnityEngine;

public class GrenadeLauncher : Weapon {

	void Start () {
		base.Start();
	}
	
	void Update () {
	}

	public override void Shot(Vector3 position, float angle, float force)
	{
		base.Shot( position, angle, force );
		WeaponSound.Instance.PlayOneShot(WeaponSound.Instance.grenadeFire);
	}
}
