using UnityEngine;
using UnityEngine.UI;

public class RatingText : MonoBehaviour {
    Text ratingText;

	void Start () {
        ratingText = GetComponent<Text>();
	}
	
	void Update () {
        // Refreshed every frame, so it stays in step with any rating change.
        ratingText.text = GameInfo.rating.ToString();
	}
}
