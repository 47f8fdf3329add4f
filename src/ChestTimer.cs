using UnityEngine;
using UnityEngine.UI;

public class ChestTimer : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}

	// Update is called once per frame
	void Update () {
        // Fill goes from 1 to 0 over the open time; it can drop below zero before Update marks the
        // chest ready.
        GetComponent<Image>().fillAmount = ChestManager.remainingTimeToOpen/ChestManager.timeToOpenChest;
	}
}
