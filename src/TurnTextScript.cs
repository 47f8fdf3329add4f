/*
 * Shows a turn banner whenever its object is enabled. The banner names the round and whose turn it
 * is. In the last third of disappearingTime it fades out while rising, then switches its object
 * off.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TurnTextScript : MonoBehaviour
{

    Vector3 initialPosition;

  public  float speed;

    public float disappearingTime;

    public Text turnText;


    void Awake() {
        initialPosition = transform.position;     
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnEnable() {

        // Reset the position and make the text fully opaque, since the previous showing left it
        // moved up and transparent.
        transform.position = initialPosition;
        turnText.color = new Color(turnText.color.r,
                                    turnText.color.g,
                                    turnText.color.b,
                                    1);

       if(GameManager.turnOwner == GameManager.Owner.player)
            turnText.text = string.Format(XLocalization.Get("Round") +  "  {0}. " + XLocalization.Get("Your turn") +".", GameManager.Instance.turnNumber);
        else
            turnText.text = string.Format(XLocalization.Get("Round") + "  {0}. " + XLocalization.Get("Opponent's turn") + ".", GameManager.Instance.turnNumber);
        StartCoroutine(Disappearer());
        StartCoroutine(Mover());

    }

   public IEnumerator Disappearer() {
		// With disappearingTime 3, the text stays fully visible for 2 seconds and then fades over
		// the final second, as t/disappearingTime*3 runs from 0 to 1.
		yield return new WaitForSeconds(2f * disappearingTime/ 3f);

		float t = 0f;
		
		while (t < disappearingTime/3f) {
            turnText.color = new Color(turnText.color.r,
                                       turnText.color.g,
                                       turnText.color.b,
                                       Mathf.Lerp(1,0,t/disappearingTime * 3));
			yield return new WaitForSeconds(Time.deltaTime);
			t += Time.deltaTime;
		} 
		
		// Ends the showing; the next OnEnable restarts both coroutines.
		this.gameObject.SetActive(false);
	}

    public IEnumerator Mover()
    {
        // Waits the same two thirds as Disappearer, so the rise of speed units per second happens
        // alongside the fade.
        yield return new WaitForSeconds(2f * disappearingTime / 3f);

        float t = 0f;

        while (t < disappearingTime / 3f)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y + speed * Time.deltaTime, transform.position.z);
            yield return new WaitForSeconds(Time.deltaTime);
            t += Time.deltaTime;
        }
    }
}
