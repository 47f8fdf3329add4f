using UnityEngine;

/// <summary>
/// Weapon that plays the rifle sound on every shot.
/// </summary>
public class Rifle : Weapon
{

    // Use this for initialization
    void Start()
    {
        base.Start();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void Shot(Vector3 position, float angle, float force)
    {
        // The base shot runs first, and the sound is played afterwards.
        base.Shot(position, angle, force);
        WeaponSound.Instance.PlayOneShot(WeaponSound.Instance.rifleFire);
    }
}
