/*
 * Puts an arrow and the bullet's sprite on the edge of the camera view, pointing toward the bullet
 * the camera follows. The direction's angle picks the edge: top, right, bottom or left, split by
 * the screen diagonal. Once the camera has no target, the object turns itself off.
 */
using UnityEngine;

public class BulletDirectionImage : MonoBehaviour {
	private SmoothFollow mainCamera;
	private SpriteRenderer directionArrowSR;
	private int bulletFollowID;
    private float alpha0;
    public Sprite[] bulletSprites;
	public SpriteRenderer bulletSprite;
	public float rotationScale;
	public float offset;
	// Use this for initialization
	void Start () {
		mainCamera = Camera.main.GetComponent<SmoothFollow>();
		directionArrowSR = GetComponent<SpriteRenderer>();
        // This is the angle of the screen diagonal; for a 1920×1080 screen it is about 0.51 rad
        // (29°).
        alpha0 = Mathf.Atan2(Screen.height, Screen.width);
	}
	
	// Update is called once per frame
	void Update () {
		FollowBullet();
    }
	private void FollowBullet()
	{
		if (mainCamera.target != null)
		{
				bulletFollowID = mainCamera.target.GetComponent<Bullet>().bulletID;
				Vector3 worldDirection = mainCamera.target.position - new Vector3(mainCamera.transform.position.x, mainCamera.transform.position.y, 0);
				float alpha = Mathf.Atan2(worldDirection.y, worldDirection.x);
				Vector3 position = Vector3.zero;
				// On the top edge, y sits offset inside the edge and x shifts by
				// half-height/tan(alpha); at alpha = 90° x is the camera centre.
				if (alpha > alpha0 && alpha < Mathf.PI - alpha0)
				{
					position = new Vector3(mainCamera.transform.position.x + mainCamera.cameraDiag.y / 2 / Mathf.Tan(alpha),
									mainCamera.transform.position.y + (mainCamera.cameraDiag.y / 2 - offset),
									0);
				}
				else
				if (alpha < alpha0 && alpha > -alpha0)
				{
					// On the right edge, x sits offset inside the edge and y is
					// half-width·tan(alpha).
					position = new Vector3(mainCamera.transform.position.x + (mainCamera.cameraDiag.x / 2 - offset),
									mainCamera.transform.position.y + mainCamera.cameraDiag.x / 2 * Mathf.Tan(alpha),
									0);
				}
				else
				if (alpha < -alpha0 && alpha > -Mathf.PI + alpha0)
				{
					position = new Vector3(mainCamera.transform.position.x + Mathf.Sign(worldDirection.x) * mainCamera.cameraDiag.y / 2 / Mathf.Abs(Mathf.Tan(alpha)),
										mainCamera.transform.position.y - (mainCamera.cameraDiag.y / 2 - offset),
										0);
				}
				else
				{
					position = new Vector3(mainCamera.transform.position.x - (mainCamera.cameraDiag.x / 2 - offset),
										mainCamera.transform.position.y - mainCamera.cameraDiag.x / 2 * Mathf.Tan(alpha),
										0);
				}
				transform.position = position;
				directionArrowSR.transform.eulerAngles = new Vector3(0, 0, alpha * 180 / Mathf.PI) * rotationScale;
				// The followed target has to carry a Bullet whose bulletID indexes bulletSprites.
				bulletSprite.sprite = bulletSprites[mainCamera.target.GetComponent<Bullet>().bulletID];
		}
		else
		{
			gameObject.SetActive(false);
		}
    }
}
