/*
 * Plays the match intro with two coroutines. One fades this object's sprite from opaque black to
 * clear over half of GameManager's preparingTime. The other slides the player's and the opponent's
 * name texts in from opposite sides and holds them. It then sends them off the top and bottom, and
 * destroys this GameObject.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Multiplayer;

public class PreparingEffectManager : MonoBehaviour
{
    SpriteRenderer spriteRenderer;
    public Text yourNameText;
    public Text yourOpponentNameText;
    public float timeToMoveTexts;
    public float timeToHoldTexts;
    Vector3 yourNameTextInitialPosition, yourOpponentNameTextInitialPosition, yourNameTextShowPosition, yourOpponentNameTextShowPosition, yourNameTextFinalPosition, yourOpponentNameTextFinalPosition;

    // Use this for initialization
    void Start () {
        spriteRenderer = GetComponent<SpriteRenderer>();
        StartCoroutine(StartingFadeDisappearer());

        StartCoroutine(ShowTexts());
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Alpha falls linearly with elapsed time: with preparingTime 4 the fade lasts 2 seconds and
    /// alpha is 0.5 after 1.
    /// </summary>
    IEnumerator StartingFadeDisappearer()
    {
        spriteRenderer.color = new Vector4(0, 0, 0, 1);
        float t = 0;
        float time = GameManager.Instance.preparingTime / 2;
        while (t < time)
        {
            spriteRenderer.color = new Vector4(0, 0, 0, (Mathf.Lerp(1, 0, t / time)));

            yield return new WaitForSeconds(Time.deltaTime);
            t += Time.deltaTime;
        }
    }

    IEnumerator ShowTexts()
    {

        yourNameText.text = string.Format("{0} {1} {2}\n vs", AppInfo.Instance.PlayerName, XLocalization.Get("rating"), GameInfo.rating);
        float height = yourNameText.gameObject.GetComponent<RectTransform>().rect.size.y / 2;
        // Integer Random.Range excludes its upper bound, so rating 10 with a difference of 20
        // gives -10 to 29; the clamp below raises any negative value to 0.
        int oppRating = GameInfo.rating + UnityEngine.Random.Range(-GameManager.Instance.opponentsRatingDifference, GameManager.Instance.opponentsRatingDifference);
        if (!GameInfo.tutorial)
        {
            yourOpponentNameText.text = string.Format(Users.Instance.GetPlayer() + " " + XLocalization.Get("rating") + " {0}.", Mathf.Clamp(oppRating, 0, GameInfo.rating + GameManager.Instance.opponentsRatingDifference));
        }
        else
        {
            yourOpponentNameText.text = string.Format("Sample opponent " + XLocalization.Get("rating") + " 0.");
        }
        // Positions are in screen pixels. The texts start half a screen past the left and right
        // edges, at two thirds of the height, with the opponent's line lower by half the name
        // text's height.
        yourNameTextInitialPosition = new Vector3(-Screen.width / 2, 2 * Screen.height / 3, 0);

        yourOpponentNameTextInitialPosition = new Vector3(3 * Screen.width / 2, 2 * Screen.height / 3 - height, 0);
        yourNameTextShowPosition = new Vector3(Screen.width / 2, 2 * Screen.height / 3, 0);
        yourOpponentNameTextShowPosition = new Vector3(Screen.width / 2, 2 * Screen.height / 3 - height, 0);

        yourNameTextFinalPosition = new Vector3(Screen.width / 2, 2 * Screen.height, 0);
        yourOpponentNameTextFinalPosition = new Vector3(Screen.width / 2, -Screen.height, 0);

        yourNameText.gameObject.transform.position = yourNameTextInitialPosition;
        yourOpponentNameText.gameObject.transform.position = yourOpponentNameTextInitialPosition;
        LeanTween.move(yourNameText.gameObject, yourNameTextShowPosition, timeToMoveTexts);
        LeanTween.move(yourOpponentNameText.gameObject, yourOpponentNameTextShowPosition, timeToMoveTexts);

        // The hold starts when the slide-in tweens start, so timeToMoveTexts is part of it.
        yield return new WaitForSeconds(timeToHoldTexts);

        LeanTween.move(yourNameText.gameObject, yourNameTextFinalPosition, timeToMoveTexts);
        LeanTween.move(yourOpponentNameText.gameObject, yourOpponentNameTextFinalPosition, timeToMoveTexts).setOnComplete(() =>
        {
            // Destruction waits for the opponent text's exit tween, and this ends the whole
            // effect.
            Destroy(gameObject);
        });
    }
}
