/*
 * An orthographic camera controller that follows a target and lets the player pan and zoom during
 * the camera-manipulation stage. Update turns drag, scroll and two-finger pinch input into Move
 * and Zoom calls, which change offset and wantedSize and report the action to GameManager. After
 * SetOnCamera sets ready, FixedUpdate recomputes the visible world extent and eases toward target
 * plus offset and toward wantedSize. It then clamps the camera inside the two arena corners and
 * shows an indicator when a bullet leaves view. With no target, it schedules ChooseTarget to
 * follow the worm whose turn it is.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[AddComponentMenu ("Camera-Control/Smooth Follow CSharp")]
public class SmoothFollow : MonoBehaviour {
	
	// The target we are following
	public Transform 	target;

	public float 		distance;
	public float 		height;

	public Transform 	leftBottomArenaPoint;
	public Transform 	rightTopArenaPoint;
	public Vector2 		localClampX;
	public Vector2 		localClampY;

	public float cameraZoomSpeed;
	public float cameraZoomChangingSpeed;
	public float cameraZoomByScrollWheelSpeed;
	public float cameraMoveSpeed;
	public float cameraMoveTime;
	public Vector2 maxSizes;

	public GameObject bulletDirectionImage;

	[HideInInspector]
	public Vector3 offset;

	public Vector3 wantedPosition;
	public float wantedSize;

	public bool ready = false;

	[HideInInspector]
	public Vector3 cameraDiag;
	private Vector3 initialCameraDiag;

	private float moveScaleFromZoom;

	private bool choosingTarget = false;

	private bool zooming = false;
	public Vector3 startPosition;

	void Start(){
		// Visible world extent at the starting size, at depth 10; it is the reference that
		// moveScaleFromZoom compares against.
		initialCameraDiag = Camera.main.ScreenToWorldPoint (new Vector3(Screen.width,Screen.height,10))-Camera.main.ScreenToWorldPoint(new Vector3(0f,0f,10));
		transform.position = startPosition;
	}

	private Vector2 initialTouchPosition0;
	private Vector2 initialTouchPosition1;
	
	public void SetOnCamera(){
		ready = true;
	}

	void Update(){
		// Any Zoom call sets zooming, and it clears only once the primary button is up, so the
		// finger left after a pinch cannot pan until it is lifted.
		if (!Input.GetMouseButton (0)) {
			zooming = false;
		}

		if (GameManager.Instance.gameStage == GameManager.GameStage.cameraManipulation) {
			if (Input.GetMouseButtonDown (0))
				initialTouchPosition0 = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);

			// The second finger's start is captured on its Began phase so the first pinch frame
			// measures from where it actually touched down.
			if(Input.touchCount > 1 && Input.GetTouch(1).phase == TouchPhase.Began)
				initialTouchPosition1 = Input.GetTouch (1).position;
		
			if(Input.touchCount > 1){
				// The pinch amount is the change in finger spacing since the last frame. Spreading
				// from 100 to 120 pixels passes +20, which raises wantedSize by 20 *
				// cameraZoomSpeed.
				Zoom ((Input.GetTouch (0).position - Input.GetTouch (1).position).magnitude -
					(initialTouchPosition0 - initialTouchPosition1).magnitude);

				// Stored positions are refreshed every pinch frame so each delta is incremental
				// rather than from the gesture start.
				initialTouchPosition0 = Input.GetTouch (0).position;
				initialTouchPosition1 = Input.GetTouch (1).position;
			}

			if (Input.mouseScrollDelta.y != 0){
				Zoom (Input.mouseScrollDelta.y * cameraZoomByScrollWheelSpeed);
			}

			if (Input.GetMouseButton (0) && Input.touchCount<2 && !zooming) {
				// The delta is previous minus current pointer position, and Move subtracts it from
				// offset. Dragging 10 pixels right gives x = -10, so offset.x grows.
				Move (initialTouchPosition0 - new Vector2 (Input.mousePosition.x, Input.mousePosition.y));
				initialTouchPosition0 = Input.mousePosition;
			}
		}

	}

	void FixedUpdate () {
		if (ready) {

			// Recomputed every physics step because orthographicSize keeps changing while a zoom
			// eases in.
			cameraDiag = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width, Screen.height, 10)) - Camera.main.ScreenToWorldPoint (new Vector3 (0f, 0f, 10));
			// Current view size relative to the starting view, capped at 1. Example: a view half
			// as wide as at start gives 0.5, halving pan speed.
			moveScaleFromZoom = Mathf.Clamp01(cameraDiag.magnitude / initialCameraDiag.magnitude);
			// The camera centre is kept between the arena corners inset by half the visible
			// extent, so the view's edge stays at the arena edge.
			localClampX = new Vector2 (leftBottomArenaPoint.position.x + cameraDiag.x / 2.0f, rightTopArenaPoint.position.x - cameraDiag.x / 2.0f);
			localClampY = new Vector2 (leftBottomArenaPoint.position.y + cameraDiag.y / 2.0f, rightTopArenaPoint.position.y - cameraDiag.y / 2.0f);

			// FixedUpdate starts at most one pending ChooseTarget, for example after the followed
			// object has been destroyed and compares as null.
			if (!target && !choosingTarget) {
				choosingTarget = true;
				StartCoroutine (ChooseTarget ());
			}

			if (target) {
				wantedPosition = target.position + offset;

				// Only x and y are eased; the camera keeps its own z, so offset.z has no effect on
				// position.
				Vector3 tempPosition = Vector3.Lerp (transform.position, wantedPosition, Time.deltaTime * cameraMoveTime);
				transform.position = new Vector3 (tempPosition.x, tempPosition.y, transform.position.z);
			}

			// Mathf.Lerp clamps its t to 1, so any size gap of 1 or more zooms at full
			// cameraZoomChangingSpeed. A gap of 0.5 uses half that speed, which eases the end of a
			// zoom.
			float interpVelocity = Mathf.Lerp (0, cameraZoomChangingSpeed, Mathf.Abs (wantedSize - Camera.main.orthographicSize));
			Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, wantedSize, Time.deltaTime*interpVelocity);

			if (target != null) {
				// The clamp runs after the lerp, so neither offset nor target movement can carry
				// the view past the arena bounds.
				transform.position = new Vector3 (Mathf.Clamp (transform.position.x, localClampX.x, localClampX.y), 
					Mathf.Clamp (transform.position.y, localClampY.x, localClampY.y),
					transform.position.z);

				// The rect starts at the top-left with a negative height; passing true to Contains
				// accepts that inverted size.
				Rect bounds = new Rect (transform.position.x-cameraDiag.x/2.0f,transform.position.y+cameraDiag.y/2.0f,
					cameraDiag.x,-cameraDiag.y);
				
				if (!bounds.Contains (target.transform.position, true)) {
					// The indicator is shown only for an off-screen bullet, and hidden whenever
					// the target is back in view.
					if (target.gameObject.GetComponent<Bullet> () != null) {
						bulletDirectionImage.SetActive (true);
					}
				} else {
					bulletDirectionImage.SetActive (false);
				}
			}
		}
	}

	public IEnumerator ChooseTarget(){
		// choosingTarget is cleared after the wait even when no worm has the turn, so the next
		// FixedUpdate schedules another attempt.
		yield return new WaitForSeconds (GameManager.Instance.turnTransitionTime);
		choosingTarget = false;
		if (GameManager.wormTurn) {
			target = GameManager.wormTurn.transform;
			offset = new Vector3 (0, height, distance);
		}
	}

	public void SetTarget(Transform inputTarget){
		// The current offset is kept, so a new target such as a fired bullet is followed with the
		// same framing shift.
		target = inputTarget;
	}

	public void Zoom(float direction){
		wantedSize += direction * cameraZoomSpeed;
		wantedSize = Mathf.Clamp (wantedSize, maxSizes.x, maxSizes.y);

		// Takes the current screen centre; FixedUpdate overwrites wantedPosition from the target
		// whenever one exists.
		wantedPosition = Camera.main.ScreenToWorldPoint (new Vector3(Screen.width/2,Screen.height/2,10));

		if (GameManager.Instance.currentAction != GameManager.CurrentAction.zoomingCamera) {
			GameManager.Instance.currentAction = GameManager.CurrentAction.zoomingCamera;
		}

		zooming = true;
	}

	public void Move(Vector2 direction){
		Debug.Log ("direction =" + direction);
		// Needs a non-null target. Each axis is clamped so that target position plus offset stays
		// inside the localClamp range, and pan distance is scaled by moveScaleFromZoom.
		offset = new Vector3 (Mathf.Clamp (offset.x-direction.x * cameraMoveSpeed * moveScaleFromZoom, localClampX.x-target.transform.position.x, localClampX.y-target.transform.position.x),
			Mathf.Clamp (offset.y-direction.y * cameraMoveSpeed * moveScaleFromZoom, localClampY.x-target.transform.position.y, localClampY.y-target.transform.position.y),
			offset.z);

		if (GameManager.Instance.currentAction != GameManager.CurrentAction.movingCamera) {
			GameManager.Instance.currentAction = GameManager.CurrentAction.movingCamera;
		}
	}
}
