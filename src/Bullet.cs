/*
 * A projectile that ends at its first trigger contact other than wind. A plain bullet damages a
 * worm it hits directly, and an explosive one spawns an explosion that carries its damage. However
 * it is destroyed, it hands the turn on and frees the bot.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {
    public int bulletID;
    public float damage;
    public bool explosive;
    public GameObject explosionAnim;
    public AudioClip destroy;
    public bool rotatable;

    // Use this for initialization
    void Start() {
        // A bullet dies after 8 s at most, and OnDestroy then passes the turn.
        Destroy(gameObject, 8f);
    }

    // Update is called once per frame
    void Update() {
        if (rotatable) {
            Rotate();
        }
    }
    void OnTriggerEnter2D(Collider2D other) {
        if (!other.gameObject.CompareTag("Wind")) {
            Debug.Log(string.Format("Hit {0}", other.gameObject));
            if (!explosive && other.CompareTag("Worm")) {
                other.gameObject.GetComponent<Worm>().TakeDamage(damage);
            }
            Destroy(gameObject);
        }
    }

    void OnDestroy() {
        GameManager.Instance.bot.isTurning = false;
        GameManager.Instance.Next();
        if (explosive) {
            GameObject explosion = Instantiate(explosionAnim, transform.position, Quaternion.identity);
            explosion.GetComponent<Explosion>().damage = damage;
        }
        WeaponSound.Instance.PlayOneShot(destroy);
    }

    private void Rotate() {
        Rigidbody2D rb = GetComponent<Rigidbody2D>();
        if (rb.velocity.y > 0) {
            // Acos gives 0..180°, and the sign of vy picks up or down: velocity (0,5) gives 90°
            // and (0,-5) gives -90°.
            transform.rotation = Quaternion.Euler(0, 0, Mathf.Acos(rb.velocity.x / rb.velocity.magnitude) * 180 / Mathf.PI);
        }
        else {
            transform.rotation = Quaternion.Euler(0, 0, -Mathf.Acos(rb.velocity.x / rb.velocity.magnitude) * 180 / Mathf.PI);
        }

    }
}
