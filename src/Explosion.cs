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
        foreach (Collider2D nearby in colliders)
        {
            if (nearby.gameObject.CompareTag("Worm"))
            {
                Vector2 distanceVector = new Vector2(nearby.transform.position.x, nearby.transform.position.y) - explosionPosition;
                // The box can touch the circle while the centre lies beyond it: no effect there.
                if (distanceVector.magnitude > explosionRange)
                    continue;
                // Push points away from the centre and falls off as (1 - d/range), so it is
                // strongest at the centre and 0 at the edge.
                Vector2 effect = distanceVector.normalized * explosionPower * (1 - distanceVector.magnitude / explosionRange);
                nearby.attachedRigidbody.AddForce(effect);
                // Damage falls off in the same way: at half range it is damage × 0.5.
                nearby.GetComponent<Worm>().TakeDamage(damage * (1 - distanceVector.magnitude / explosionRange));
            }
        }
    }
}
