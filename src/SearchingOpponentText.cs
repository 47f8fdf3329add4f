/*
 * Shows a localized countdown while time is above 0, then switches to the plain searching text. At
 * that point it starts, once only, a coroutine that waits a random 0 to epsilonTime seconds before
 * calling GameInfo.Instance.Play.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SearchingOpponentText : MonoBehaviour
{

	private Text searchingText;
	public float time;
	private bool starting;
	public float epsilonTime;

	// Use this for initialization
	void Start ()
	{
		searchingText = GetComponent<Text> ();
	}

	// Update is called once per frame
	void Update ()
	{
		if (time > 0f) {
			searchingText.text = string.Format (XLocalization.Get ("Searching opponent…") + " {0}...", Mathf.RoundToInt (time));
		} else if (!starting) {
			starting = true;
			searchingText.text = string.Format (XLocalization.Get ("Searching opponent…"));
			StartCoroutine (Battle ());
		}
		// time keeps falling after the countdown ends; starting keeps the coroutine from starting
		// a second time.
		time -= Time.deltaTime;
	}

	IEnumerator Battle ()
	{
		float time = Random.Range (0f, epsilonTime);
		yield return new WaitForSeconds (time);
		GameInfo.Instance.Play ();
	}
}
