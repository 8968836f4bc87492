/*
 * Sets the hide flag on the child Animator when the player enters the trigger.
 */
using UnityEngine;

public class ExitShine : MonoBehaviour {

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            gameObject.GetComponentInChildren<Animator>().SetBool("hide", true);

        }
    }


}
