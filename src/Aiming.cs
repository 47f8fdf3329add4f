using UnityEngine;

public class Aiming : MonoBehaviour
{

    public Tutorial tutorial;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame

    void Update()
    {
        // Forces the aiming stage back while the tutorial requires it, whatever another script
        // set.
        if (GameManager.Instance.currentAction != GameManager.CurrentAction.aiming)
        {
            if (tutorial.stageRequired == GameManager.CurrentAction.aiming)
                GameManager.Instance.currentAction = GameManager.CurrentAction.aiming;
        }
    }
}
