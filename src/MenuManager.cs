/*
 * Serves the menu scene. Awake publishes the instance and caches the AudioSource, PlayOneShot
 * plays clips through that source, and the two button methods show or hide the
 * battleButtonDisabled overlay.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour {

	public static MenuManager Instance;
	
	public AudioClip levelUpWorm;
	public AudioClip levelUpWeapon;
	public AudioClip chestOpened;
	public AudioClip buttonClick;

	public GameObject battleButtonDisabled;

	AudioSource audioSource;

	void Awake()
	{
		Instance = this;

		audioSource = GetComponent<AudioSource>();
	}

	void Start () {
		
	}
	
	void Update () {
		
	}

	public void SetInactiveButtleButton()
	{
		battleButtonDisabled.SetActive(true);
	}

	public void SetActiveButtleButton()
	{
		battleButtonDisabled.SetActive(false);
	}

	public void PlayOneShot(AudioClip ac)
	{
		audioSource.PlayOneShot(ac);
	}
}
