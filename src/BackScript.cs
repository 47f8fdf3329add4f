/*
 * Sizes the attached MSprite to MApplication.instance.worldViewArea once in Start and centres it
 * there, then multiplies the scale of each object in scaleObjects by the background's resulting
 * scale.
 */
using UnityEngine;

public class BackScript : MonoBehaviour {
	bool flag;
	MSprite background;
	public GameObject[] scaleObjects;
	
	public bool flagPodlojka;
	public float alpha = 1;

	void Start () {
		background = GetComponent<MSprite>();
		background.scaleY = background.scaleX = 1;
		// With flagPodlojka off, the larger ratio makes the sprite cover the whole view. With it
		// on, the smaller ratio fits the sprite inside, with 0.5 added to its height. Example: a
		// 20x10 view and a 10x10 sprite give 2 when off, and min(2, 10/10.5) ≈ 0.95 when on.
		if(!flagPodlojka)
			background.scaleY = background.scaleX = Mathf.Max(MApplication.instance.worldViewArea.width/background.width ,MApplication.instance.worldViewArea.height/background.height );
		else
			background.scaleY = background.scaleX = Mathf.Min(MApplication.instance.worldViewArea.width/background.width ,MApplication.instance.worldViewArea.height/(background.height+0.5f) );		
		background.x = MApplication.instance.worldViewArea.x + MApplication.instance.worldViewArea.width * 0.5f;
		background.y = MApplication.instance.worldViewArea.y + MApplication.instance.worldViewArea.height * 0.5f;		
		background.alpha = alpha;
		
		if (scaleObjects != null && scaleObjects.Length > 0)
		{
			foreach (GameObject o in scaleObjects)
			{
				// Reads the background transform's x scale after the resize above.
				o.transform.localScale *= background.transform.localScale.x;
			}
		}
	}
	
	void Update() {
	}
}
