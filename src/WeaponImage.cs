/*
 * Shows a weapon sprite in a UI Image, indexed by weaponID into GameInfo's weaponSprites. At start
 * it uses the first player worm's weapon; afterwards it follows the weapon of whichever
 * player-owned worm has the turn.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponImage : MonoBehaviour {

	Image weaponImage;
	Sprite spriteNedded;
	void Start () {
		weaponImage = this.gameObject.GetComponent<Image> ();

		// teamPlayer must already hold a worm when this Start runs.
		spriteNedded = GameInfo.Instance.weaponSprites [GameManager.Instance.teamPlayer[0].GetComponent<Worm>().weapon.weaponID];
		weaponImage.sprite = spriteNedded;
	}
	
	void Update () {
		if (GameManager.wormTurn!=null && GameManager.wormTurn.GetComponent<Worm> ().owner==GameManager.Owner.player) {
			spriteNedded = GameInfo.Instance.weaponSprites [GameManager.wormTurn.GetComponent<Worm> ().weapon.weaponID];
			weaponImage.sprite = spriteNedded;
		}
	}
}
