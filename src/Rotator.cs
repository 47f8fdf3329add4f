using UnityEngine;

public class Rotator : MonoBehaviour
{

	public float amplitude;
	public float frequency;
	private float time;
	private Vector3 initialPosition;

	// Use this for initialization
	void Start ()
	{
		initialPosition = transform.position;
	}

	// Update is called once per frame
	void Update ()
	{
		// Time starts at zero, so the first frame sits at amplitude to the left of the start
		// point, and the object circles counter-clockwise from there.
		transform.position = initialPosition + new Vector3 (amplitude * (-Mathf.Cos (frequency * time)), amplitude * (-Mathf.Sin (frequency * time)), 0f);
		time += Time.deltaTime;
	}
}
