using UnityEngine;

public class RocketLauncher : Weapon
{
	// Use this for initialization
	void Start ()
	{
		base.Start ();
	}

	// Update is called once per frame
	void Update ()
	{

	}

	public override void Shot (Vector3 position, float angle, float force)
	{
		// The base class fires the shot first, and then the rocket launch sound is played.
		base.Shot (position, angle, force);
		WeaponSound.Instance.PlayOneShot (WeaponSound.Instance.rocketFire);
	}
}
