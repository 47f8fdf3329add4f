using UnityEngine;

public class Bow : Weapon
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

    /// <summary>
    /// Does the base shot, then adds the bow's firing sound.
    /// </summary>
    public override void Shot(Vector3 position, float angle, float force)
    {
        base.Shot(position, angle, force);
        WeaponSound.Instance.PlayOneShot(WeaponSound.Instance.bowFire);
    }
}
