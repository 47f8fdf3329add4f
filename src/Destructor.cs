using UnityEngine;

public class Destructor : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        Debug.Log("smthTriggered");
        // Kill zone: worms and bullets that enter it are destroyed; a bullet's OnDestroy then
        // passes the turn.
        if (other.gameObject.CompareTag("Worm") || other.gameObject.CompareTag("Bullet"))
        {
            Destroy(other.gameObject);
        }
    }
}
