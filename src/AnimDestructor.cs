using UnityEngine;

public class AnimDestructor : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // Lifetime is the current state's length plus 0.1 s of slack so the last frame is shown
        // before destruction.
        Destroy(gameObject, GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length + 0.1f);

    }

    // Update is called once per frame

    void Update()
    {

    }
}
