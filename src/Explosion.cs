using UnityEngine;

public class Explosion : MonoBehaviour {
    [HideInInspector]
    public float damage;
    public float explosionPower;
    public float explosionRange;
    // Use this for initialization
    void Start () {
        ExplosionWave();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void ExplosionWave()
    {
        Vector2 explosionPosition = transform.position;
        Collider2D[] colliders = Physics2D.OverlapCircleAll(explosionPosition, explosionRange);
        foreach (Collider2D nearB in colliders)
        {
            if (nearB.gameObject.CompareTag("Worm"))
            {
                Vector2 distanceVector = new Vector2(nearB.transform.position.x, nearB.transform.position.y) - explosionPosition;
                // Push grows with distance times (1 - d/range), so it is 0 at the centre and at
                // the edge and peaks at half the range.
                Vector2 effect = distanceVector * explosionPower * (1 - distanceVector.magnitude / explosionRange);
                nearB.attachedRigidbody.AddForce(effect);
                // Damage follows the same curve: at half range it is damage × d × 0.5, so it
                // scales with distance rather than falling off.
                nearB.GetComponent<Worm>().TakeDamage((distanceVector * damage * (1 - distanceVector.magnitude / explosionRange)).magnitude);
            }
        }
    }
}
