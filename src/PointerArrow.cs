/*
 * Slides the arrow to the target position plus offset over timeToMove. After that it follows the
 * target every frame with a vertical sine bob.
 */
using UnityEngine;
using UnityEngine.UI;

public class PointerArrow : MonoBehaviour {
    public Transform target;
    public Vector3 offset;
    public float  amplitude;
    public float frequency;
    public float timeToMove;
    bool finishedMoving;
    private float time;

    void Start () {
        LeanTween.move(gameObject, target.position + offset, timeToMove).setOnComplete(() => {
            finishedMoving = true;
        });
    }

    void Update () {
        if(finishedMoving)
        {
            // The bob starts at zero and first moves downward by up to amplitude.
            transform.position = target.position + offset + new Vector3(0, -Mathf.Sin(time * frequency), 0) * amplitude;
            time += Time.deltaTime;
        }
    }
    public void Delete()
    {
        Destroy(gameObject);
    }
}
