/*
 * While shown, the lock panel disables the battle button and tells how much rating the selected
 * arena needs; hiding it enables the button again.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArenLockingPanel : MonoBehaviour
{
    public Text ratingLockingText;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame

    void Update()
    {

    }

    private void OnEnable()
    {
        MenuManager.Instance.SetInactiveButtleButton();
        ratingLockingText.text = string.Format(XLocalization.Get("You need") + " {0} " + XLocalization.Get("rating") + ".", ArenaPanel.Instance.ratingNeeded[ArenaPanel.Instance.currentArenaID]);
    }

    private void OnDisable()
    {
        MenuManager.Instance.SetActiveButtleButton();
    }
}
