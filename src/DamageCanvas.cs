/*
 * A floating damage label. It shows the rounded damage with a minus sign, then rises at movespeed
 * units per second while fading out over baseLifeTime, and destroys itself at the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DamageCanvas : MonoBehaviour {

    [HideInInspector]
    public float damageTaken;
    public float baseLifeTime;
    public float movespeed;
    public Text damageText;
  

    // Use this for initialization
    void Start () {
        // Rounds to a whole number: 12.6 shows as -13.
        damageText.text = string.Format("-{0}", Mathf.Round(damageTaken));
        StartCoroutine(TextDisappearer());
	}

    // Update is called once per frame
    void Update () {
		
	}

    IEnumerator TextDisappearer()
    {
        float lifeTime = baseLifeTime;
        while (lifeTime > 0)
        {

            transform.position = new Vector3(transform.position.x, transform.position.y + Time.deltaTime * movespeed, transform.position.z);
            // With baseLifeTime 1, the alpha is 0.75 after 0.25 s.
            lifeTime -= Time.deltaTime;
            // Alpha falls from 1 to 0 with lifeTime.
            damageText.color = new Color(damageText.color.r, damageText.color.g, damageText.color.b, Mathf.Lerp(0, 1, lifeTime / baseLifeTime));
            yield return new WaitForSeconds(Time.deltaTime);
        }
        Destroy(gameObject);
    }
}
