/*
 * One shared audio player for weapon fire, worm hurt, explosion and result clips. Other scripts
 * reach it through the static Instance, which Awake sets along with this GameObject's AudioSource.
 * PlayOneShot lets overlapping clips play together.
 */
using UnityEngine;

public class WeaponSound : MonoBehaviour {

	[System.Serializable]
	public class WormOuches{
		/// <summary>
		/// Worm picks one of these at random for damage that does not kill.
		/// </summary>
		public AudioClip[] wormOuch;
	}

	public static WeaponSound Instance;

	public AudioClip slingshotFire;
	public AudioClip bowFire;
	public AudioClip rifleFire;
	public AudioClip rocketFire;
	public AudioClip grenadeFire;
	public WormOuches wormOushes;
	public AudioClip wormExplosion;
	public AudioClip win;
	public AudioClip lose;

	AudioSource audioSource;

	void Awake(){
		Instance = this;
		audioSource = GetComponent<AudioSource> ();
	}
	void Start () {
	
	}
	
	void Update () {
	
	}

	public void PlayOneShot(AudioClip ac){
		audioSource.PlayOneShot (ac);
	}
}
